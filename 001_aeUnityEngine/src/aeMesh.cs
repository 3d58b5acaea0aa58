/*
 * A MonoBehaviour that reads the mesh on its own game object and returns its vertices and normals
 * in world space, including bone deformation for skinned meshes. Awake decides once whether a
 * SkinnedMeshRenderer or a MeshFilter supplies the mesh. For a skinned mesh, Awake also
 * precomputes, for each bone, every vertex it influences in bind space together with its weight.
 * GetVertices rebuilds the deformed positions from the current bone transforms on each call. The
 * methods return null or do nothing when no mesh component was found.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class aeMesh : aeMonoBehaviourBase
{
	public aeMesh(){}
		
	protected enum eMeshType
	{
		None,
		Mesh,
		Skin,
	}
	/// <summary>
	/// Set in Awake. None means neither component was present, and every public method then returns
	/// early.
	/// </summary>
	protected eMeshType m_mesh_type;

	/// <summary>
	/// The shared mesh asset, so SetMeshColors changes it for every user of that mesh.
	/// </summary>
	protected Mesh m_mesh;
	
	/// <summary>
	/// One bone and the list of vertices it influences, filled by CreateBoneWeights.
	/// </summary>
	protected class BoneWeightList
	{
		private Transform					m_bone_trans;
		private List<VertexWeight>			m_weights;
	
		
		public BoneWeightList( Transform	bone_trans )
		{
			// ボーン
			m_bone_trans = bone_trans;

			// ボーンに影響する頂点
			m_weights = new List<VertexWeight>();
		}

		// ボーン情報取得
		public Transform GetBoneTransform()
		{
			return m_bone_trans;
		}
		
		// 頂点リスト取得
		public List<VertexWeight> GetWeightList()
		{
			return m_weights;
		}
	}
	
	/// <summary>
	/// One vertex's index in the mesh, its position in the bone's bind space, and that bone's
	/// weight on it.
	/// </summary>
	protected class VertexWeight
	{
		private int 	m_index;
		private Vector3 m_position;
		private float 	m_weight;
		
		
		
		public VertexWeight( int 		index,
							 Vector3 	position,
							 float 		weight )
		{
			m_index 	= index;
			m_position 	= position;
			m_weight 	= weight;
		}
		
		// センターから見た頂点番号取得
		public int GetIndex()
		{
			return m_index;
		}
		
		// 頂点座標取得
		public Vector3 GetPosition()
		{
			return m_position;
		}
		
		// ウエイト取得
		public float GetWeight()
		{
			return m_weight;
		}
	}
	
	protected BoneWeightList[] m_bone_weight = null;
	
	
	protected void Awake()
	{
		Initialize();
	}
	
	private void Initialize()
	{
		m_mesh_type = eMeshType.None;
	
		if ( aeGameObject.GetComponent<SkinnedMeshRenderer>( gameObject ) )
		{
			m_mesh_type = eMeshType.Skin;

			SkinnedMeshRenderer skin = aeGameObject.GetComponent<SkinnedMeshRenderer>( gameObject );

			m_bone_weight = CreateBoneWeights( skin );
			
			m_mesh = skin.sharedMesh;
		}
		
		if ( aeGameObject.GetComponent<MeshFilter>( gameObject ) )
		{
			// When both components are present, the skinned setup is used: a warning is logged and
			// the MeshFilter is ignored.
			if ( m_mesh_type == eMeshType.Skin )
			{
				aeDebug.Warning( "SkinnedMeshRenderer and MeshFilter added" );
				return;
			}
		
			m_mesh_type = eMeshType.Mesh;

			m_mesh = aeGameObject.GetComponent<MeshFilter>( gameObject ).sharedMesh;
		}
	}
	
	
	
	/// <summary>
	/// Returns null when no mesh component was found. For non-skinned meshes the vertex array
	/// starts as a copy of the mesh's local vertices.
	/// </summary>
	public Vector3[] GetVertices()
	{
		if ( m_mesh_type == eMeshType.None )
		{
			return null;
		}
	
		// Skinned vertices start at zero because ApplyBoneWeights adds each bone's weighted
		// contribution into them. The plain mesh array already holds the final local positions.
		Vector3[] vertices = ( m_mesh_type == eMeshType.Skin ) ? new Vector3[ m_mesh.vertices.Length ] : m_mesh.vertices;
		
		if ( m_mesh_type == eMeshType.Skin )
		{
			// Example: a vertex with weight 0.7 on bone A and 0.3 on bone B becomes 0.7 times A's
			// current world matrix applied to its bind position for A, plus 0.3 times the same for
			// B, which gives a world-space point.
			vertices = ApplyBoneWeights( vertices );
		}
		
		for ( var i = 0; i < vertices.Length; ++i )
		{
			// Skinned points are converted to local space; each point is then rotated by the world
			// rotation and offset by the world position.
			vertices[i] = ( m_mesh_type == eMeshType.Skin ) ? transform.InverseTransformPoint( vertices[i] ) : vertices[i];
			vertices[i] = transform.rotation * vertices[i];
			vertices[i] += transform.position;
		}
		
		return vertices;
	}
	
	public Vector3[] GetNormal()
	{
		if ( m_mesh_type == eMeshType.None )
		{
			return null;
		}
	
		// Mesh.normals returns a copy, so rotating it in place leaves the mesh unchanged. Only
		// rotation is applied because normals are directions.
		Vector3[] normals = m_mesh.normals;
		
		for ( var i = 0; i < normals.Length; ++i )
		{
			normals[i] = transform.rotation * normals[i];
		}
		
		return normals;
	}
	
	
	public Color[] GetMeshColors()
	{
		if ( m_mesh_type == eMeshType.None )
		{
			return null;
		}
		
		return m_mesh.colors;
    }
    /// <summary>
    /// Assigns the colours to the shared mesh; Unity expects one colour per vertex.
    /// </summary>
    public void SetMeshColors( Color[] colors )
	{
		if ( m_mesh_type == eMeshType.None )
		{
			return;
		}
		
		m_mesh.colors = colors;
    }
	
	
	/// <summary>
	/// Needs m_bone_weight from CreateBoneWeights, so it is meaningful only for skinned meshes. The
	/// input array is changed in place and also returned.
	/// </summary>
	protected Vector3[] ApplyBoneWeights( Vector3[] vector )
	{
		if ( vector != null )
		{
			foreach ( BoneWeightList list in m_bone_weight )
			{
				Matrix4x4 bone_matrix_ = list.GetBoneTransform().localToWorldMatrix;
			
				foreach ( VertexWeight weight in list.GetWeightList() )
				{
					vector[ weight.GetIndex() ] += bone_matrix_.MultiplyPoint3x4( weight.GetPosition() ) * weight.GetWeight();
				}
			}
		}
		
		return vector;
	}
	
	
	/// <summary>
	/// Reads up to four influences per vertex and skips zero weights, so each vertex appears only
	/// in the lists of bones that move it. Each position is transformed by that bone's bind pose,
	/// which places it relative to the bone, so multiplying later by the bone's current
	/// localToWorldMatrix puts it in the world. boneWeights is indexed by vertex, so it needs at
	/// least one entry per vertex.
	/// </summary>
	private BoneWeightList[] CreateBoneWeights( SkinnedMeshRenderer skin )
	{
		Vector3[] 		vertices 	= skin.sharedMesh.vertices;
		Matrix4x4[] 	bindposes 	= skin.sharedMesh.bindposes;
		BoneWeight[]	weights 	= skin.sharedMesh.boneWeights;
	
		BoneWeightList[] result = new BoneWeightList[ skin.bones.Length ];
		for ( int i = 0; i < skin.bones.Length; ++i )
		{
			result[i] = new BoneWeightList( skin.bones[i] );
		}
		
		for ( int i = 0; i < vertices.Length; ++i )
		{
			BoneWeight b_weight = weights[i];
			if ( b_weight.weight0 != 0 )
			{
				Vector3 pos = bindposes[ b_weight.boneIndex0 ].MultiplyPoint3x4( vertices[i] );
				result[ b_weight.boneIndex0 ].GetWeightList().Add( new VertexWeight( i, pos, b_weight.weight0 ) );
			}
			
			if ( b_weight.weight1 != 0 )
			{
				Vector3 pos = bindposes[ b_weight.boneIndex1 ].MultiplyPoint3x4( vertices[i] );
				result[ b_weight.boneIndex1 ].GetWeightList().Add( new VertexWeight( i, pos, b_weight.weight1 ) );
			}
			
			if ( b_weight.weight2 != 0 )
			{
				Vector3 pos = bindposes[ b_weight.boneIndex2 ].MultiplyPoint3x4( vertices[i] );
				result[ b_weight.boneIndex2 ].GetWeightList().Add( new VertexWeight( i, pos, b_weight.weight2 ) );
			}
			
			if ( b_weight.weight3 != 0 )
			{
				Vector3 pos = bindposes[ b_weight.boneIndex3 ].MultiplyPoint3x4( vertices[i] );
				result[ b_weight.boneIndex3 ].GetWeightList().Add( new VertexWeight( i, pos, b_weight.weight3 ) );
			}
		}
		
		return result;
	}
	
	public override void OnDestroy()
	{
		m_mesh			= null;
		m_bone_weight	= null;
		base.OnDestroy();
	}
}
