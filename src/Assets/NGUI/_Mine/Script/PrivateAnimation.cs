/*
 * Plays a sprite-sheet animation on this object's material by moving the texture offset over a
 * grid of frames. Start reads the grid width, grid height, frame count, seconds per frame and end
 * mode from the comma-separated object name. Update advances one frame each time the elapsed time
 * passes the speed. At the last frame the object is destroyed in mode 0 or loops in mode 1.
 */
using UnityEngine;

public class PrivateAnimation : MonoBehaviour {
	
	private Vector2 m_vAniOffset = new Vector2(0.0f, 0.0f);
	private int m_iWidthCount;
	private int m_iHeightCount;
	private int m_iLimiteFrame;
	private float m_fAniSpeed;
	private int m_iMode;
	private int m_iCurIndex;
	private float m_fTimeValue;
	
  	void Start () {
		int i;
		int iCommCount = 0;
		int iStart = 0;
		int iEnd = 0;
		
		// Each value must be followed by a comma. For example, "4,2,8,0.1,1," gives 4 columns, 2
		// rows, 8 frames, 0.1 s and looping. Text after the last comma is ignored.
		for( i=0; i<name.Length; ++i )
		{
			if( name[i].ToString() == ",")
			{
				++iCommCount;			
			}		
		}
		
		for(i=0; i<iCommCount ; ++i)
		{
			iEnd = (name.IndexOf(",",iEnd));
			
			if( i == 0 )
				m_iWidthCount = System.Convert.ToInt32(name.Substring(iStart, iEnd - iStart));
			if( i == 1 )
				m_iHeightCount = System.Convert.ToInt32(name.Substring(iStart, iEnd - iStart));
			if( i == 2 )
				m_iLimiteFrame = System.Convert.ToInt32(name.Substring(iStart, iEnd - iStart));
			if( i == 3 )
				m_fAniSpeed = (float)System.Convert.ToDouble(name.Substring(iStart, iEnd - iStart));
			if( i == 4 )
				m_iMode = System.Convert.ToInt32(name.Substring(iStart, iEnd - iStart));
						
			iEnd++;
			iStart = iEnd;
			
		}

		m_iCurIndex = 0;		
		m_fTimeValue = 0;

	    renderer.material.mainTextureScale=new Vector2(1.0f/m_iWidthCount,1.0f/m_iHeightCount);
	    m_vAniOffset.x=((m_iCurIndex)%m_iWidthCount)*(1.0f/m_iWidthCount);
	    // Frames count left to right from the top row. With 4 columns, 2 rows and index 5, x =
	    // 1*0.25 = 0.25 and y = 1*(-0.5)+1-0.5 = 0.
	    m_vAniOffset.y=(m_iCurIndex/m_iWidthCount)*(-(1.0f/m_iHeightCount))+1.0f-(1.0f/m_iHeightCount);
	    renderer.material.mainTextureOffset=m_vAniOffset;
	}
	
	// Update is called once per frame
	void Update () {
	
		m_fTimeValue += Time.deltaTime;
		
		if( m_fTimeValue > m_fAniSpeed )
		{
			m_fTimeValue = 0;
			
			// Any mode other than 0 or 1 holds on the last frame.
			if( m_iCurIndex < m_iLimiteFrame-1 )
				m_iCurIndex += 1;
			else
			{
				if( m_iMode == 0 )
					Destroy(gameObject);

				if( m_iMode == 1 )
					m_iCurIndex = 0;
			}
		}		
		
	    m_vAniOffset.x=((m_iCurIndex)%m_iWidthCount)*(1.0f/m_iWidthCount);
	    m_vAniOffset.y=(m_iCurIndex/m_iWidthCount)*(-(1.0f/m_iHeightCount))+1.0f-(1.0f/m_iHeightCount);
	    renderer.material.mainTextureOffset=m_vAniOffset;

	}
}
