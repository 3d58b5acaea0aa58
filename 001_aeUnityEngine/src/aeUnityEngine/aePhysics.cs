/*
 * Exposes UnityEngine.Physics global settings and scene queries as static methods. Each method
 * forwards its arguments to the Physics member of the same name and returns the result unchanged.
 * The get/set pairs read and write engine-wide values, so a change affects every later simulation
 * step and query, not one object. The query overloads mirror the engine's own overloads. The plain
 * forms return whether anything was hit, the out forms also fill hit_info with the first hit, and
 * the All forms return every hit as an array. Only the origin-based SphereCast and SphereCastAll
 * overloads reorder arguments on the way through.
 */
using UnityEngine;

namespace aeUnityEngine
{
    ///-------------------------------------------------------
    /// <summary>
    /// Physics用ラッパークラス
    /// </summary>
    /// <remarks>
    /// UnityEngineの内容と違うものはaeを付ける
    /// </remarks>
    public class aePhysics
    {
        #region プロパティ GetterSetter
        /// <summary>
        /// Relative contact speed below which colliding bodies do not bounce. The setting is
        /// engine-wide.
        /// </summary>
        public static float GetBounceThreshold()
        {
            return Physics.bounceThreshold;
        }
        public static void SetBounceThreshold(float bound)
        {
            Physics.bounceThreshold = bound;
        }

        /// <summary>
        /// Gravity is a world-space acceleration applied to every rigidbody that uses gravity. For
        /// example, (0, -9.81, 0) pulls down along Y.
        /// </summary>
        public static Vector3 GetGravity()
        {
            return Physics.gravity;
        }
        public static void SetGravity( Vector3 gravity )
        {
            Physics.gravity = gravity;
        }

        /// <summary>
        /// Default cap on rigidbody angular speed, in radians per second.
        /// </summary>
        public static float GetMaxAngularVelocity()
        {
            return Physics.maxAngularVelocity;
        }
        public static void SetMaxAngularVelocity( float velocity )
        {
            Physics.maxAngularVelocity = velocity;
        }

        /// <summary>
        /// Contact penetration depth below which no penalty force is applied to separate the
        /// bodies.
        /// </summary>
        public static float GetMinPenetrationForPenalty()
        {
            return Physics.minPenetrationForPenalty;
        }
        public static void SetMinPenetrationForPenalty( float penetration )
        {
            Physics.minPenetrationForPenalty = penetration;
        }

        /// <summary>
        /// Bodies turning slower than this may go to sleep. A lower value keeps them simulated for
        /// longer.
        /// </summary>
        public static float GetSleepAngularVelocity()
        {
            return Physics.sleepAngularVelocity;
        }
        public static void SetSleepAngularVelocity( float velocity )
        {
            Physics.sleepAngularVelocity = velocity;
        }

        /// <summary>
        /// Linear counterpart of the sleep threshold above.
        /// </summary>
        public static float GetSleepVelocity()
        {
            return Physics.sleepVelocity;
        }
        public static void SetSleepVelocity( float velocity )
        {
            Physics.sleepVelocity = velocity;
        }

        /// <summary>
        /// More solver iterations resolve joints and contacts more accurately, at a higher cost per
        /// physics step.
        /// </summary>
        public static int GetSolverIterationCount()
        {
            return Physics.solverIterationCount;
        }
        public static void SetSolverIterationCount( int count )
        {
            Physics.solverIterationCount = count;
        }
        #endregion // プロパティ GetterSetter

        #region メソッド
        /// <summary>
        /// The capsule is defined by the centres of its two end spheres, point1 and point2, plus
        /// radius, and is swept along direction. Overloads without distance sweep with no length
        /// limit.
        /// </summary>
        public static bool CapsuleCast( Vector3 point1, Vector3 point2, float radius, Vector3 direction )
        {
        	return Physics.CapsuleCast( point1, point2, radius, direction );
        }
        
        /// <summary>
        /// distance limits how far the capsule travels along direction.
        /// </summary>
        public static bool CapsuleCast( Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance )
        {
        	return Physics.CapsuleCast( point1, point2, radius, direction, distance  );
        }
        
        /// <summary>
        /// On a hit, hit_info describes the first collider reached. When the result is false,
        /// hit_info holds no valid hit.
        /// </summary>
        public static bool CapsuleCast( Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hit_info )
        {
        	return Physics.CapsuleCast( point1, point2, radius, direction, out hit_info );
        }
        
        /// <summary>
        /// layer_mask has one bit per layer. For example, 1 &lt;&lt; 8 tests only layer 8, and ~(1
        /// &lt;&lt; 2) tests every layer except layer 2.
        /// </summary>
        public static bool CapsuleCast( Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance, int layer_mask )
        {
        	return Physics.CapsuleCast( point1, point2, radius, direction, distance, layer_mask );
        }
        
        public static bool CapsuleCast( Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hit_info, float distance )
        {
        	return Physics.CapsuleCast( point1, point2, radius, direction, out hit_info, distance );
        }
        
        public static bool CapsuleCast( Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hit_info, float distance, int layer_mask )
        {
        	return Physics.CapsuleCast( point1, point2, radius, direction, out hit_info, distance, layer_mask );
        }
        
        /// <summary>
        /// The All forms report every collider along the sweep, in no guaranteed order, and return
        /// an empty array when nothing is hit.
        /// </summary>
        public static RaycastHit[] CapsuleCastAll( Vector3 point1, Vector3 point2, float radius, Vector3 direction )
        {
        	return Physics.CapsuleCastAll( point1, point2, radius, direction  );
        }
        
        public static RaycastHit[] CapsuleCastAll( Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance )
        {
        	return Physics.CapsuleCastAll( point1, point2, radius, direction, distance );
        }
        
        public static RaycastHit[] CapsuleCastAll( Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance, int layer_mask )
        {
        	return Physics.CapsuleCastAll( point1, point2, radius, direction, distance, layer_mask );
        }
        
        /// <summary>
        /// Overlap test at a fixed place: true if any collider touches the capsule. Nothing is
        /// swept and no hit details are returned.
        /// </summary>
        public static bool CheckCapsule( Vector3 start, Vector3 end, float radius )
        {
        	return Physics.CheckCapsule( start, end, radius );
        }
        
        public static bool CheckCapsule( Vector3 start, Vector3 end, float radius, int layer_mask )
        {
        	return Physics.CheckCapsule( start, end, radius, layer_mask );
        }
        
        /// <summary>
        /// Sphere counterpart of CheckCapsule: an overlap test at position with no sweep.
        /// </summary>
        public static bool CheckSphere( Vector3 position, float radius )
        {
        	return Physics.CheckSphere( position, radius );
        }
        
        public static bool CheckSphere( Vector3 position, float radius, int layer_mask )
        {
        	return Physics.CheckSphere( position, radius, layer_mask );
        }
        
        /// <summary>
        /// Reports whether collisions between the two layers are currently ignored, as set by
        /// IgnoreLayerCollision.
        /// </summary>
        public static bool GetIgnoreLayerCollision( int layer1, int layer2 )
        {
        	return Physics.GetIgnoreLayerCollision( layer1, layer2 );
        }
        
        /// <summary>
        /// Without the flag, the pair of colliders stops colliding. The three-argument form with
        /// false turns collisions back on.
        /// </summary>
        public static void IgnoreCollision( Collider collider1, Collider collider2 )
        {
        	Physics.IgnoreCollision( collider1, collider2 );
        }
        
        public static void IgnoreCollision( Collider collider1, Collider collider2, bool ignore )
        {
        	Physics.IgnoreCollision( collider1, collider2, ignore );
        }
        
        /// <summary>
        /// Affects every collider on the two layers, which are numbered 0 to 31. Omitting the flag
        /// means ignore.
        /// </summary>
        public static void IgnoreLayerCollision( int layer1, int layer2 )
        {
        	Physics.IgnoreLayerCollision( layer1, layer2 );
        }
        
        public static void IgnoreLayerCollision( int layer1, int layer2, bool ignore )
        {
        	Physics.IgnoreLayerCollision( layer1, layer2, ignore );
        }
        
        /// <summary>
        /// Tests the segment from start to end, so the length comes from the two points rather than
        /// a distance argument.
        /// </summary>
        public static bool Linecast( Vector3 start, Vector3 end )
        {
        	return Physics.Linecast( start, end );
        }
        
        public static bool Linecast( Vector3 start, Vector3 end, int layer_mask )
        {
        	return Physics.Linecast( start, end, layer_mask );
        }
        
        public static bool Linecast( Vector3 start, Vector3 end, out RaycastHit hit_info )
        {
        	return Physics.Linecast( start, end, out hit_info );
        }
        
        public static bool Linecast( Vector3 start, Vector3 end, out RaycastHit hit_info, int layer_mask )
        {
        	return Physics.Linecast( start, end, out hit_info, layer_mask );
        }
        
        /// <summary>
        /// Returns every collider touching or inside the sphere, and an empty array when there are
        /// none.
        /// </summary>
        public static Collider[] OverlapSphere( Vector3 position, float radius )
        {
        	return Physics.OverlapSphere( position, radius );
        }
        
        public static Collider[] OverlapSphere( Vector3 position, float radius, int layer_mask )
        {
        	return Physics.OverlapSphere( position, radius, layer_mask );
        }
        
        /// <summary>
        /// The Ray overloads take origin and direction from ray, while the Vector3 overloads take
        /// them separately. Both follow the same distance and mask rules.
        /// </summary>
        public static bool Raycast( Ray ray )
        {
        	return Physics.Raycast( ray );
        }
        
        public static bool Raycast( Ray ray, float distance )
        {
        	return Physics.Raycast( ray, distance );
        }
        
        public static bool Raycast( Ray ray, out RaycastHit hit_info )
        {
        	return Physics.Raycast( ray, out hit_info );
        }
        
        public static bool Raycast( Ray ray, float distance, int layer_mask )
        {
        	return Physics.Raycast( ray, distance, layer_mask );
        }
        
        public static bool Raycast( Ray ray, out RaycastHit hit_info, float distance )
        {
        	return Physics.Raycast( ray, out hit_info, distance );
        }
        
        /// <summary>
        /// Fullest Ray form: hit_info receives the first hit within distance on layers set in
        /// layer_mask.
        /// </summary>
        public static bool Raycast( Ray ray, out RaycastHit hit_info, float distance, int layer_mask )
        {
        	return Physics.Raycast( ray, out hit_info, distance, layer_mask );
        }
        
        /// <summary>
        /// Same queries as the Ray forms, built from a separate origin and direction.
        /// </summary>
        public static bool Raycast( Vector3 origin, Vector3 direction )
        {
        	return Physics.Raycast( origin, direction  );
        }
        
        public static bool Raycast( Vector3 origin, Vector3 direction, float distance )
        {
        	return Physics.Raycast( origin, direction, distance );
        }
        
        public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hit_info )
        {
        	return Physics.Raycast( origin, direction, out hit_info );
        }
        
        public static bool Raycast( Vector3 origin, Vector3 direction, float distance, int layer_mask )
        {
        	return Physics.Raycast( origin, direction, distance, layer_mask );
        }
        
        public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hit_info, float distance )
        {
        	return Physics.Raycast( origin, direction, out hit_info, distance );
        }
        
        public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hit_info, float distance, int layer_mask )
        {
        	return Physics.Raycast( origin, direction, out hit_info, distance, layer_mask );
        }
        
        /// <summary>
        /// Unlike Raycast, which stops at the first hit, this returns every collider the ray passes
        /// through.
        /// </summary>
        public static RaycastHit[] RaycastAll( Ray ray )
        {
        	return Physics.RaycastAll( ray );
        }
        
        public static RaycastHit[] RaycastAll( Ray ray, float distance )
        {
        	return Physics.RaycastAll( ray, distance );
        }
        
        public static RaycastHit[] RaycastAll( Ray ray, float distance, int layer_mask )
        {
        	return Physics.RaycastAll( ray, distance, layer_mask );
        }
        
        public static RaycastHit[] RaycastAll( Vector3 origin, Vector3 direction )
        {
        	return Physics.RaycastAll( origin, direction );
        }
        
        public static RaycastHit[] RaycastAll( Vector3 origin, Vector3 direction, float distance )
        {
        	return Physics.RaycastAll( origin, direction, distance );
        }
        
        public static RaycastHit[] RaycastAll( Vector3 origin, Vector3 direction, float distance, int layer_mask )
        {
        	return Physics.RaycastAll( origin, direction, distance, layer_mask );
        }
        
        /// <summary>
        /// Sweeps a sphere of radius along the ray, so it can hit colliders that a thin ray would
        /// pass beside.
        /// </summary>
        public static bool SphereCast( Ray ray, float radius )
        {
        	return Physics.SphereCast( ray, radius );
        }
        
        public static bool SphereCast( Ray ray, float radius, float distance )
        {
        	return Physics.SphereCast( ray, radius, distance );
        }
        
        public static bool SphereCast( Ray ray, float radius, out RaycastHit hit_info )
        {
        	return Physics.SphereCast( ray, radius, out hit_info );
        }
        
        public static bool SphereCast( Ray ray, float radius, float distance, int layer_mask )
        {
        	return Physics.SphereCast( ray, radius, distance, layer_mask );
        }
        
        public static bool SphereCast( Ray ray, float radius, out RaycastHit hit_info, float distance )
        {
        	return Physics.SphereCast( ray, radius, out hit_info, distance );
        }
        
        public static bool SphereCast( Ray ray, float radius, out RaycastHit hit_info, float distance, int layer_mask )
        {
        	return Physics.SphereCast( ray, radius, out hit_info, distance, layer_mask );
        }
        
        /// <summary>
        /// This wrapper takes direction before radius, but Physics.SphereCast takes radius before
        /// direction, so the two are swapped here. Callers use this wrapper's order, e.g.
        /// SphereCast(origin, Vector3.forward, 0.5f, out hit).
        /// </summary>
        public static bool SphereCast( Vector3 origin, Vector3 direction, float radius, out RaycastHit hit_info )
        {
        	return Physics.SphereCast( origin, radius, direction, out hit_info );
        }
        
        public static bool SphereCast( Vector3 origin, Vector3 direction, float radius, out RaycastHit hit_info, float distance )
        {
        	return Physics.SphereCast( origin, radius, direction, out hit_info, distance );
        }
        
        /// <summary>
        /// Same swap as above, with distance and layer_mask passed through in place.
        /// </summary>
        public static bool SphereCast( Vector3 origin, Vector3 direction, float radius, out RaycastHit hit_info, float distance, int layer_mask )
        {
        	return Physics.SphereCast( origin, radius, direction, out hit_info, distance, layer_mask );
        }
        
        /// <summary>
        /// Returns every collider the swept sphere touches, not only the first.
        /// </summary>
        public static RaycastHit[] SphereCastAll( Ray ray, float radius )
        {
        	return Physics.SphereCastAll( ray, radius );
        }
        
        public static RaycastHit[] SphereCastAll( Ray ray, float radius, float distance )
        {
        	return Physics.SphereCastAll( ray, radius, distance );
        }
        
        public static RaycastHit[] SphereCastAll( Ray ray, float radius, float distance, int layer_mask )
        {
        	return Physics.SphereCastAll( ray, radius, distance, layer_mask );
        }
        
        /// <summary>
        /// Same swap as the origin-based SphereCast: this wrapper's direction-then-radius order
        /// becomes radius-then-direction for Physics.SphereCastAll.
        /// </summary>
        public static RaycastHit[] SphereCastAll( Vector3 origin, Vector3 direction, float radius )
        {
        	return Physics.SphereCastAll( origin, radius, direction );
        }
        
        public static RaycastHit[] SphereCastAll( Vector3 origin, Vector3 direction, float radius, float distance )
        {
        	return Physics.SphereCastAll( origin, radius, direction, distance );
        }
        
        public static RaycastHit[] SphereCastAll( Vector3 origin, Vector3 direction, float radius, float distance, int layer_mask )
        {
        	return Physics.SphereCastAll( origin, radius, direction, distance, layer_mask );
        }
        #endregion // メソッド
    } // aePhysics
}
