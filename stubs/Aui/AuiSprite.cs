// Stand-in for the studio's UI kit: AuiSprite, a sprite that shows one frame of its sheet.
// Nothing is drawn; the frame, visibility, alpha and crop are kept and put on the renderer's state.
using UnityEngine;

public class AuiSprite : MonoBehaviour
{
	[SerializeField] int	m_iFrame;
	[SerializeField] bool	m_bVisible	= true;
	[SerializeField] float	m_fAlpha	= 1f;
	[SerializeField] Rect	m_rcCrop	= new Rect(0f, 0f, 1f, 1f);

	// the frame shown
	public int curFrame { get { return m_iFrame; } }

	public void SetFrame(int iFrame)
	{
		m_iFrame = iFrame;
		Apply();
	}

	public bool visible
	{
		get { return m_bVisible; }
		set { m_bVisible = value; Apply(); }
	}

	public bool isVisible
	{
		get { return visible; }
		set { visible = value; }
	}

	public float Alpha
	{
		get { return m_fAlpha; }
		set { SetAlpha(value); }
	}

	public void SetAlpha(float fAlpha)
	{
		m_fAlpha = fAlpha;
		Apply();
	}

	// the part of the frame shown, as a share of its width and height
	public Rect crop
	{
		get { return m_rcCrop; }
		set { m_rcCrop = value; Apply(); }
	}

	void Apply()
	{
		Renderer rd = renderer;
		if (rd == null) { return; }
		rd.enabled = m_bVisible;
		Material mat = rd.material;
		mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, m_fAlpha);
		mat.mainTextureOffset = new Vector2(m_rcCrop.x, m_rcCrop.y);
		mat.mainTextureScale = new Vector2(m_rcCrop.width, m_rcCrop.height);
	}
}
