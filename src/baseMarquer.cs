/*
 * Places an on-screen base marker from normalised offsets and syncs its fill amount to all clients
 * through a Photon RPC.
 */
using UnityEngine;
using UnityEngine.UI;

public class baseMarquer : MonoBehaviour {
    float posX;
    float posY;

    public Image baseMarquerImage;
    public PhotonView myphotonView;

	void Awake ()
    {
	    
	}
	
	void Update ()
    {
      

	}

    /// <summary>
    /// When the target is in front (distanceZ ≥ 0), x is 400 times the horizontal offset; when it
    /// is behind, x is pinned to 400 or −400. Behind with a horizontal offset of exactly 0 keeps
    /// the previous x. The vertical scale is 203 above zero and 242 below, plus 100: for example,
    /// horizontal 0.5 and vertical −0.5 give (200, −21).
    /// </summary>
    public void UpdatePosition(float DistanceHorizontal, float distanceZ, float DistanceVertical)
    {
        if(distanceZ >=0)
        {
            posX = 400 * DistanceHorizontal;
        }
        else if(distanceZ < 0 && DistanceHorizontal > 0)
        {
            DistanceHorizontal = 1;
            posX = 400 * DistanceHorizontal;
        }
        else if (distanceZ < 0 && DistanceHorizontal < 0)
        {
            DistanceHorizontal = -1;
            posX = 400 * DistanceHorizontal;
        }
        // Handle the vertical positioning
        if (DistanceVertical > 0)
        {
            posY = 203 * DistanceVertical + 100;
        }
        else
        {
            posY = 242 * DistanceVertical + 100;
        }
        transform.localPosition = new Vector3(posX, posY, 0);

    }

    public void SetVal(float value)
    {
        // Broadcasts only when a view is assigned and the image is active; setVal then writes the
        // value as the image's fillAmount on every client.
        if(myphotonView != null && baseMarquerImage.isActiveAndEnabled)
        {
            myphotonView.RPC( "setVal", PhotonTargets.All, value);
        }
    }

    [RPC]
    public void setVal(float Value)
    {
         baseMarquerImage.fillAmount = Value;
    }
}
