/*
 * Every fWait seconds, this object moves onto the leftmost object tagged Enemy, set 1000 back on
 * z. It is then kept at least 1000 units along x from the main camera. SetInit stores the camera
 * and starts the loop, and ResetPos needs both mainCam and thisTrans on every pass.
 */
using UnityEngine;
using System.Collections;

public class CameraMonster : MonoBehaviour 
{
    public Transform mainCam;

    private Transform thisTrans;

    public void SetInit(Transform Cam, float fWait)
    {
        mainCam = Cam;

        thisTrans = transform;

        StartCoroutine(ResetPos(fWait));
    }
    
    /// <summary>
    /// Runs for as long as this component does, waiting fWait seconds between passes, so the scan
    /// does not run every frame.
    /// </summary>
    IEnumerator ResetPos(float fWait)
    {
        float fMinX = 1000000f;
        int iIndex = -1;

        GameObject[] ObjArray = null;

        while (true)
        {
            yield return new WaitForSeconds(fWait);

            fMinX = 10000000;

            // An iIndex of -1 means no enemy was found; the object then keeps its position, and
            // only the camera-distance check applies.
            iIndex = -1;

            ObjArray = GameObject.FindGameObjectsWithTag("Enemy");

            if (ObjArray != null)
            {
                for (int i = 0; i < ObjArray.Length; ++i)
                {
                    if (ObjArray[i].transform.position.x < fMinX)
                    {
                        iIndex = i;
                        fMinX = ObjArray[i].transform.position.x;
                    }
                }
            }
            
            if (iIndex != -1)
            {
                thisTrans.position = ObjArray[iIndex].transform.position + new Vector3(0f, 0f, -1000f);
            }

            // fMinX now holds the absolute x distance to the camera. Example: camera x 500 and
            // object x 900 give 400, which is under 1000, so the object moves to x 1500.
            fMinX = GetLengthX(thisTrans.position.x, mainCam.position.x);

            if (fMinX < 1000f)
            {
                thisTrans.position = new Vector3(mainCam.position.x + 1000f, thisTrans.position.y, thisTrans.position.z);
            }
        }
    }

    float GetLengthX(float fp, float ft)
    {
        if (fp > ft)
        {
            return fp - ft;
        }
        return ft - fp;
    }
}
