/*
 * Concrete mesh whose Mesh object is created empty by setupEmptyMesh and then filled through the
 * MeshBase accessors. Until setupEmptyMesh is called every setter does nothing and every getter
 * returns its empty default.
 */
using UnityEngine;

namespace Common
{
	public class SimpleMesh : MeshBase
	{
		public SimpleMesh()
		{
		}

		/// <summary>
		/// The previous mesh is destroyed first, so calling this again leaves only one live Mesh
		/// and clears any earlier vertices and indices.
		/// </summary>
		public void setupEmptyMesh()
		{
			releaseMesh();

			Mesh mesh = new Mesh();
			setMeshObject(mesh);
		}

		/// <summary>
		/// Every override here only forwards to MeshBase, so its rules hold unchanged, but a
		/// subclass of SimpleMesh can override them again.
		/// </summary>
		public override void releaseMesh()
		{
			base.releaseMesh();
		}

		public override int getVertexCount()
		{
			return base.getVertexCount();
		}
		public override void setVertexPositionList(System.Collections.Generic.List<Vector3> positionList)
		{
			base.setVertexPositionList(positionList);
		}
		public override System.Collections.Generic.List<Vector3> getVertexPositionList()
		{
			return base.getVertexPositionList();
		}
		public override void setVertexColorList(System.Collections.Generic.List<Color> colorList)
		{
			base.setVertexColorList(colorList);
		}
		public override System.Collections.Generic.List<Color> getVertexColorList()
		{
			return base.getVertexColorList();
		}
		public override void setVertexTextureCoordinateList(System.Collections.Generic.List<Vector2> textureCoordinateList)
		{
			base.setVertexTextureCoordinateList(textureCoordinateList);
		}
		public override System.Collections.Generic.List<Vector2> getVertexTextureCoordinateList()
		{
			return base.getVertexTextureCoordinateList();
		}


		public override int getSubMeshCount()
		{
			return base.getSubMeshCount();
		}
		public override void setSubMeshVertexIndexArray(int subMeshIndex, int[] vertexIndexArray, MeshTopology topology)
		{
			base.setSubMeshVertexIndexArray(subMeshIndex, vertexIndexArray, topology);
		}
		public override int[] getSubMeshVertexIndexArray(int subMeshIndex)
		{
			return base.getSubMeshVertexIndexArray(subMeshIndex);
		}
		public override MeshTopology getSubMeshTopology(int subMeshIndex)
		{
			return base.getSubMeshTopology(subMeshIndex);
		}
		public override Bounds getBoundingBox()
		{
			return base.getBoundingBox();
		}

		public override void initialize()
		{
			base.initialize();
		}

		/// <summary>
		/// release in MeshBase destroys the mesh before the base instance is released, so no
		/// separate releaseMesh call is needed.
		/// </summary>
		public override void release()
		{
			base.release();
		}
	}
}
