/*
 * Shows a ghost copy of a mesh whose transparency is set by writing one alpha into every vertex
 * colour. SetMeshToGhost must come before SetOpacity, because it fills the colour array that
 * SetOpacity edits. Show and Hide toggle the renderer.
 */
using UnityEngine;

[AddComponentMenu("MotionBlur/MotionBlurGhost")]
public class MotionBlurGhost : MonoBehaviour 
{

	private Color[]					m_oVertexColors;
	private Renderer				m_rRenderer;
	private MeshFilter				m_rMeshFilter;


	void Awake()
	{
		m_rRenderer   = renderer;
		m_rMeshFilter = gameObject.GetComponent<MeshFilter>();		
	}

	public void SetMeshToGhost(Mesh a_rMeshToGhost)
	{
		m_rMeshFilter.mesh = a_rMeshToGhost;
		// The ghost keeps its own array of the source colours, so later alpha edits apply only to
		// this ghost.
		m_oVertexColors = a_rMeshToGhost.colors.Clone () as Color[];
	}

	public void UpdateMeshUV(Mesh a_rMeshToGhost)
	{
		// Only UVs are copied, so geometry and colours stay as set by SetMeshToGhost.
		m_rMeshFilter.mesh.uv = a_rMeshToGhost.uv;
	}

	public void SetOpacity(float a_fOpacity)
	{
		for (int i = 0 ; i < m_oVertexColors.Length ; i++)
		{
			m_oVertexColors[i].a = a_fOpacity;
		}
		// The modified array is assigned back, because changing the array alone does not update
		// the mesh.
		m_rMeshFilter.mesh.colors = m_oVertexColors;
	}
	
	public void Show()
	{
		if(!m_rRenderer.enabled)
		{
			m_rRenderer.enabled = true;
		}
	}

	public void Hide()
	{
		if(m_rRenderer != null && m_rRenderer.enabled)
		{
			m_rRenderer.enabled = false;
		}
	}
}
