using UnityEngine;

/// <summary>
/// Shows an integer as a row of textured planes, one per digit. Start copies each source material
/// into a new TransparentSprite material, then works out the row's left offset from the digit
/// count, width, alignment and the optional front unit. SetPlane places and textures the planes
/// from that offset. Update can move the object upward and fade every copied material, destroying
/// the object once any alpha reaches zero. OnDestroy frees the copies.
/// </summary>
public class numManager : MonoBehaviour {
    public Material[] g_matNumArray;
    private Material[] m_matNumArray;
    public GameObject[] ObjPlane;
    public GameObject ObjUnit;
    public enum NumberAlign
    {
        left,
        right,
        center
    }

    public NumberAlign align = NumberAlign.center;

    public int numValue;
    string numStr;
    public int width;
    public bool front;
    int numLength;
    int totalWidth;
    int createPosX;

    public float fMoveUpSpeed;
    public float fAlpha;

	// Use this for initialization
	void Start () {
        int i = 0;

        // Private copies let Update fade alpha without changing the source materials.
        m_matNumArray = new Material[g_matNumArray.Length];

        for (i = 0; i < m_matNumArray.Length; i++)
        {
            m_matNumArray[i] = new Material(Shader.Find("TransparentSprite"));
            m_matNumArray[i].mainTexture = g_matNumArray[i].mainTexture;
            m_matNumArray[i].mainTextureOffset = g_matNumArray[i].mainTextureOffset;
            m_matNumArray[i].mainTextureScale = g_matNumArray[i].mainTextureScale;
        }
		numStr = numValue.ToString();
		numLength = numStr.Length;
        // Distance from the first digit to the last: 3 digits at width 10 give 20. With front, one
        // more width makes room for the unit.
        totalWidth = numLength * width - width;

        if (front)
        {
            // Index 10 belongs to the unit plane, so the array must hold at least eleven materials
            // when front is set.
            ObjUnit.renderer.material = m_matNumArray[10];

            totalWidth += width;
        }

        if (align == NumberAlign.left)
        {
            createPosX = 0;
        }

        if (align == NumberAlign.right)
        {
            createPosX = -totalWidth;
        }

        if (align == NumberAlign.center)
        {
            // Integer halving: a total width of 20 gives -10, so digits sit at -10, 0 and 10.
            createPosX = -totalWidth / 2;
        }

        SetPlane();
	}

    void Update()
    {
        int i = 0;

        if (fMoveUpSpeed != 0f)
        {
            transform.Translate(Vector3.up * fMoveUpSpeed * Time.deltaTime);
        }

        if (fAlpha != 0f)
        {
            for (i = 0; i < m_matNumArray.Length; i++)
            {
                m_matNumArray[i].color -= new Color(0, 0, 0, Time.deltaTime * fAlpha);

                if (m_matNumArray[i].color.a <= 0f)
                {
                    // Object destruction happens after the frame, so the loop still fades the
                    // remaining materials.
                    Destroy(gameObject);
                }
            }
        }
    }

    void OnDestroy()
    {
        if (m_matNumArray == null) return;
        for (int i = 0; i < m_matNumArray.Length; i++)
        {
            Destroy(m_matNumArray[i]);
        }
    }

	void SetPlane()
	{
        int i = 0;

        // With front, the digits shift right by one width. The unit then lands at the row's start.
        int w = front ? width : 0;

        for (i = 0; i < ObjPlane.Length; i++)
        {
            if (i < numLength)
            {
                ObjPlane[i].gameObject.active = true;
                ObjPlane[i].transform.position = transform.position + new Vector3(w + createPosX + (i * width), 0f, 0f);
                ObjPlane[i].transform.parent = transform;
                // The digit character indexes the material directly, so materials 0 to 9 must be
                // in digit order.
                ObjPlane[i].renderer.material = m_matNumArray[int.Parse(numStr[i].ToString())];
            }
            else
            {
                ObjPlane[i].gameObject.active = false;
            }
        
            if (front)
            {
                ObjUnit.transform.position = ObjPlane[0].transform.position + new Vector3(-(width), 0f, 0f);
            }
        }
	}

}
