/*
 * Holds one skill master record of twenty-three fields: identifiers and display strings, integer
 * codes for kind, timing, priority, evaluation, gesture evaluation, target, sustain and effect
 * types, and float values for probability, sustain length and effect amount. Each of those three
 * floats has a companion *_addnumeff float, and mAddnumeffId is a separate int. UnserializeFrom
 * and SerializeToJson map every field to a snake_case key, using the same int or float helper on
 * both sides. CopyFrom duplicates all fields by assignment, and nothing here combines or
 * interprets them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppSkillMasterData : aeBase, AppIMasterData
{
	private int mId;

	private int mSkillKind;

	private string mName;

	private string mDescription;

	private string mDlrIdstr;

	/// <summary>
	/// An int read from "addnumeff_id", separate from the three float *_addnumeff fields, which
	/// each sit beside one base value.
	/// </summary>
	private int mAddnumeffId;

	private int mAffectTiming;

	private int mPriority;

	/// <summary>
	/// A float that goes through the float helpers under "affect_prob"; its companion below uses
	/// "affect_prob_addnumeff".
	/// </summary>
	private float mAffectProb;

	private float mAffectProbAddnumeff;

	private int mEvalParamType;

	/// <summary>
	/// Unlike mEffectParamVal, this value is an int and goes through the int helpers. Changing it
	/// to a float means editing both serialization methods, the accessors and CopyFrom together.
	/// </summary>
	private int mEvalParamVal;

	private int mEvalParamFunc;

	private int mGestureEvalType;

	private int mGestureEvalFunc;

	private int mAffectTargetType;

	private int mSustainType;

	/// <summary>
	/// A float like its *_addnumeff companion, while mSustainType above is an int code.
	/// </summary>
	private float mSustainLen;

	private float mSustainLenAddnumeff;

	private int mEffectParamType;

	/// <summary>
	/// A float amount stored next to two int codes, mEffectParamType and mEffectParamValType; this
	/// class never combines the three.
	/// </summary>
	private float mEffectParamVal;

	private int mEffectParamValType;

	private float mEffectParamValAddnumeff;

	public AppSkillMasterData()
	{
		// Starts every field at zero or an empty string.
		InnerClear();
	}

	public override void Dispose()
	{
		InnerClear();
		base.Dispose();
	}

	public string GetClassName()
	{
		return "Skill";
	}

	public string GetCacheIdentifier()
	{
		// For example, id 40 gives "Skill_40".
		return GetClassName() + "_" + GetId();
	}

	public void Clear()
	{
		InnerClear();
	}

	/// <summary>
	/// Zeroes the ints and floats and empties the strings, the same state a new instance has, so a
	/// record with id 0 cannot be told apart from one that was never loaded.
	/// </summary>
	private void InnerClear()
	{
		mId = 0;
		mSkillKind = 0;
		mName = string.Empty;
		mDescription = string.Empty;
		mDlrIdstr = string.Empty;
		mAddnumeffId = 0;
		mAffectTiming = 0;
		mPriority = 0;
		mAffectProb = 0f;
		mAffectProbAddnumeff = 0f;
		mEvalParamType = 0;
		mEvalParamVal = 0;
		mEvalParamFunc = 0;
		mGestureEvalType = 0;
		mGestureEvalFunc = 0;
		mAffectTargetType = 0;
		mSustainType = 0;
		mSustainLen = 0f;
		mSustainLenAddnumeff = 0f;
		mEffectParamType = 0;
		mEffectParamVal = 0f;
		mEffectParamValType = 0;
		mEffectParamValAddnumeff = 0f;
	}

	/// <summary>
	/// Virtual. It accepts a source of this type or a subclass and copies only these twenty-three
	/// fields. A null src throws at GetType, and a source of any other type leaves this record
	/// unchanged.
	/// </summary>
	public virtual void CopyFrom(object src)
	{
		Type type = src.GetType();
		if (type.Equals(typeof(AppSkillMasterData)) || type.IsSubclassOf(typeof(AppSkillMasterData)))
		{
			AppSkillMasterData appSkillMasterData = (AppSkillMasterData)src;
			mId = appSkillMasterData.GetId();
			mSkillKind = appSkillMasterData.GetSkillKind();
			mName = appSkillMasterData.GetName();
			mDescription = appSkillMasterData.GetDescription();
			mDlrIdstr = appSkillMasterData.GetDlrIdstr();
			mAddnumeffId = appSkillMasterData.GetAddnumeffId();
			mAffectTiming = appSkillMasterData.GetAffectTiming();
			mPriority = appSkillMasterData.GetPriority();
			mAffectProb = appSkillMasterData.GetAffectProb();
			mAffectProbAddnumeff = appSkillMasterData.GetAffectProbAddnumeff();
			mEvalParamType = appSkillMasterData.GetEvalParamType();
			mEvalParamVal = appSkillMasterData.GetEvalParamVal();
			mEvalParamFunc = appSkillMasterData.GetEvalParamFunc();
			mGestureEvalType = appSkillMasterData.GetGestureEvalType();
			mGestureEvalFunc = appSkillMasterData.GetGestureEvalFunc();
			mAffectTargetType = appSkillMasterData.GetAffectTargetType();
			mSustainType = appSkillMasterData.GetSustainType();
			mSustainLen = appSkillMasterData.GetSustainLen();
			mSustainLenAddnumeff = appSkillMasterData.GetSustainLenAddnumeff();
			mEffectParamType = appSkillMasterData.GetEffectParamType();
			mEffectParamVal = appSkillMasterData.GetEffectParamVal();
			mEffectParamValType = appSkillMasterData.GetEffectParamValType();
			mEffectParamValAddnumeff = appSkillMasterData.GetEffectParamValAddnumeff();
		}
	}

	/// <summary>
	/// Each float field goes through SetFloatValue and each int field through SetIntValue; the
	/// helper chosen here has to match the one in UnserializeFrom for the same key.
	/// </summary>
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData aeJsonData = aeJson.aeJsonData.NewObjectJsonData();
		AppDataUtil.SetIntValue(aeJsonData, "id", mId);
		AppDataUtil.SetIntValue(aeJsonData, "skill_kind", mSkillKind);
		AppDataUtil.SetStringValue(aeJsonData, "name", mName);
		AppDataUtil.SetStringValue(aeJsonData, "description", mDescription);
		AppDataUtil.SetStringValue(aeJsonData, "dlr_idstr", mDlrIdstr);
		AppDataUtil.SetIntValue(aeJsonData, "addnumeff_id", mAddnumeffId);
		AppDataUtil.SetIntValue(aeJsonData, "affect_timing", mAffectTiming);
		AppDataUtil.SetIntValue(aeJsonData, "priority", mPriority);
		AppDataUtil.SetFloatValue(aeJsonData, "affect_prob", mAffectProb);
		AppDataUtil.SetFloatValue(aeJsonData, "affect_prob_addnumeff", mAffectProbAddnumeff);
		AppDataUtil.SetIntValue(aeJsonData, "eval_param_type", mEvalParamType);
		AppDataUtil.SetIntValue(aeJsonData, "eval_param_val", mEvalParamVal);
		AppDataUtil.SetIntValue(aeJsonData, "eval_param_func", mEvalParamFunc);
		AppDataUtil.SetIntValue(aeJsonData, "gesture_eval_type", mGestureEvalType);
		AppDataUtil.SetIntValue(aeJsonData, "gesture_eval_func", mGestureEvalFunc);
		AppDataUtil.SetIntValue(aeJsonData, "affect_target_type", mAffectTargetType);
		AppDataUtil.SetIntValue(aeJsonData, "sustain_type", mSustainType);
		AppDataUtil.SetFloatValue(aeJsonData, "sustain_len", mSustainLen);
		AppDataUtil.SetFloatValue(aeJsonData, "sustain_len_addnumeff", mSustainLenAddnumeff);
		AppDataUtil.SetIntValue(aeJsonData, "effect_param_type", mEffectParamType);
		AppDataUtil.SetFloatValue(aeJsonData, "effect_param_val", mEffectParamVal);
		AppDataUtil.SetIntValue(aeJsonData, "effect_param_val_type", mEffectParamValType);
		AppDataUtil.SetFloatValue(aeJsonData, "effect_param_val_addnumeff", mEffectParamValAddnumeff);
		return aeJsonData;
	}

	/// <summary>
	/// Assigns the fields in the same key order as SerializeToJson and passes must_exists unchanged
	/// to every read, so one mode applies to all twenty-three keys.
	/// </summary>
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		mId = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		mSkillKind = AppDataUtil.GetIntValue(src_data, "skill_kind", must_exists);
		mName = AppDataUtil.GetStringValue(src_data, "name", must_exists);
		mDescription = AppDataUtil.GetStringValue(src_data, "description", must_exists);
		mDlrIdstr = AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
		mAddnumeffId = AppDataUtil.GetIntValue(src_data, "addnumeff_id", must_exists);
		mAffectTiming = AppDataUtil.GetIntValue(src_data, "affect_timing", must_exists);
		mPriority = AppDataUtil.GetIntValue(src_data, "priority", must_exists);
		mAffectProb = AppDataUtil.GetFloatValue(src_data, "affect_prob", must_exists);
		mAffectProbAddnumeff = AppDataUtil.GetFloatValue(src_data, "affect_prob_addnumeff", must_exists);
		mEvalParamType = AppDataUtil.GetIntValue(src_data, "eval_param_type", must_exists);
		mEvalParamVal = AppDataUtil.GetIntValue(src_data, "eval_param_val", must_exists);
		mEvalParamFunc = AppDataUtil.GetIntValue(src_data, "eval_param_func", must_exists);
		mGestureEvalType = AppDataUtil.GetIntValue(src_data, "gesture_eval_type", must_exists);
		mGestureEvalFunc = AppDataUtil.GetIntValue(src_data, "gesture_eval_func", must_exists);
		mAffectTargetType = AppDataUtil.GetIntValue(src_data, "affect_target_type", must_exists);
		mSustainType = AppDataUtil.GetIntValue(src_data, "sustain_type", must_exists);
		mSustainLen = AppDataUtil.GetFloatValue(src_data, "sustain_len", must_exists);
		mSustainLenAddnumeff = AppDataUtil.GetFloatValue(src_data, "sustain_len_addnumeff", must_exists);
		mEffectParamType = AppDataUtil.GetIntValue(src_data, "effect_param_type", must_exists);
		mEffectParamVal = AppDataUtil.GetFloatValue(src_data, "effect_param_val", must_exists);
		mEffectParamValType = AppDataUtil.GetIntValue(src_data, "effect_param_val_type", must_exists);
		mEffectParamValAddnumeff = AppDataUtil.GetFloatValue(src_data, "effect_param_val_addnumeff", must_exists);
	}

	public int GetId()
	{
		return mId;
	}

	public void SetId(int id)
	{
		mId = id;
	}

	public int GetSkillKind()
	{
		return mSkillKind;
	}

	public void SetSkillKind(int skill_kind)
	{
		mSkillKind = skill_kind;
	}

	public string GetName()
	{
		return mName;
	}

	public void SetName(string name)
	{
		mName = name;
	}

	public string GetDescription()
	{
		return mDescription;
	}

	public void SetDescription(string description)
	{
		mDescription = description;
	}

	public string GetDlrIdstr()
	{
		return mDlrIdstr;
	}

	public void SetDlrIdstr(string dlr_idstr)
	{
		mDlrIdstr = dlr_idstr;
	}

	public int GetAddnumeffId()
	{
		return mAddnumeffId;
	}

	public void SetAddnumeffId(int addnumeff_id)
	{
		mAddnumeffId = addnumeff_id;
	}

	public int GetAffectTiming()
	{
		return mAffectTiming;
	}

	public void SetAffectTiming(int affect_timing)
	{
		mAffectTiming = affect_timing;
	}

	public int GetPriority()
	{
		return mPriority;
	}

	public void SetPriority(int priority)
	{
		mPriority = priority;
	}

	/// <summary>
	/// Returns only the stored value; mAffectProbAddnumeff is not added or applied here.
	/// </summary>
	public float GetAffectProb()
	{
		return mAffectProb;
	}

	public void SetAffectProb(float affect_prob)
	{
		mAffectProb = affect_prob;
	}

	public float GetAffectProbAddnumeff()
	{
		return mAffectProbAddnumeff;
	}

	public void SetAffectProbAddnumeff(float affect_prob_addnumeff)
	{
		mAffectProbAddnumeff = affect_prob_addnumeff;
	}

	public int GetEvalParamType()
	{
		return mEvalParamType;
	}

	public void SetEvalParamType(int eval_param_type)
	{
		mEvalParamType = eval_param_type;
	}

	public int GetEvalParamVal()
	{
		return mEvalParamVal;
	}

	public void SetEvalParamVal(int eval_param_val)
	{
		mEvalParamVal = eval_param_val;
	}

	public int GetEvalParamFunc()
	{
		return mEvalParamFunc;
	}

	public void SetEvalParamFunc(int eval_param_func)
	{
		mEvalParamFunc = eval_param_func;
	}

	public int GetGestureEvalType()
	{
		return mGestureEvalType;
	}

	public void SetGestureEvalType(int gesture_eval_type)
	{
		mGestureEvalType = gesture_eval_type;
	}

	public int GetGestureEvalFunc()
	{
		return mGestureEvalFunc;
	}

	public void SetGestureEvalFunc(int gesture_eval_func)
	{
		mGestureEvalFunc = gesture_eval_func;
	}

	public int GetAffectTargetType()
	{
		return mAffectTargetType;
	}

	public void SetAffectTargetType(int affect_target_type)
	{
		mAffectTargetType = affect_target_type;
	}

	public int GetSustainType()
	{
		return mSustainType;
	}

	public void SetSustainType(int sustain_type)
	{
		mSustainType = sustain_type;
	}

	/// <summary>
	/// Returns only the stored length; mSustainLenAddnumeff is kept separately and is not applied
	/// here.
	/// </summary>
	public float GetSustainLen()
	{
		return mSustainLen;
	}

	public void SetSustainLen(float sustain_len)
	{
		mSustainLen = sustain_len;
	}

	public float GetSustainLenAddnumeff()
	{
		return mSustainLenAddnumeff;
	}

	public void SetSustainLenAddnumeff(float sustain_len_addnumeff)
	{
		mSustainLenAddnumeff = sustain_len_addnumeff;
	}

	public int GetEffectParamType()
	{
		return mEffectParamType;
	}

	public void SetEffectParamType(int effect_param_type)
	{
		mEffectParamType = effect_param_type;
	}

	/// <summary>
	/// Returns only the stored amount; mEffectParamValAddnumeff and mEffectParamValType are not
	/// applied to it here.
	/// </summary>
	public float GetEffectParamVal()
	{
		return mEffectParamVal;
	}

	public void SetEffectParamVal(float effect_param_val)
	{
		mEffectParamVal = effect_param_val;
	}

	public int GetEffectParamValType()
	{
		return mEffectParamValType;
	}

	public void SetEffectParamValType(int effect_param_val_type)
	{
		mEffectParamValType = effect_param_val_type;
	}

	public float GetEffectParamValAddnumeff()
	{
		return mEffectParamValAddnumeff;
	}

	public void SetEffectParamValAddnumeff(float effect_param_val_addnumeff)
	{
		mEffectParamValAddnumeff = effect_param_val_addnumeff;
	}
}
