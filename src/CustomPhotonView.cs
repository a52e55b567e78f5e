/*
 * Keeps a networked player in step over Photon. The owner writes its transform, shield value and,
 * when a PlayerController is linked, power, init flag, team, name and four animator parameters.
 * Other clients read them in the same order. Those clients ease their copy toward the received
 * transform in FixedUpdate, and run Init once when the owner reports being initialised.
 */
using UnityEngine;

public class CustomPhotonView : MonoBehaviour 
{
    /// <summary>
    /// Each physics step closes 5% of the gap, so a copy 10 units off moves 0.5 units and is 9.5
    /// units off after one step.
    /// </summary>
    float lerpSmoothing = 0.05f;
	public PlayerController player;
	PhotonView m_PhotonView;
    Vector3 realPosition;
	Quaternion realRotation;
	Animator anime;
	// Use this for initialization
	void Awake () 
    {
		anime = GetComponentInChildren<Animator> ();
		m_PhotonView = GetComponent<PhotonView>();
	}
    void Start()
    {
        // Seeded with the spawn position so a remote copy holds still until the first stream
        // arrives.
        realPosition = gameObject.transform.position;
    }
    void FixedUpdate() 
    {
		if (m_PhotonView.isMine) 
        {

		} else
		{
			transform.position = Vector3.Lerp(transform.position, realPosition, lerpSmoothing);
			transform.rotation = Quaternion.Lerp(transform.rotation, realRotation, lerpSmoothing);
		}
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// Values are read back by position, so the receive block must keep the same order and
		// casts as these sends.
		if(stream.isWriting){
            // We own this player: send the others our data
            stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
			stream.SendNext (gameObject.GetComponent<HealthSystem> ().currentSheildValue);

			// Both sides must agree on whether player is set, or the reads fall out of step with
			// the writes.
			if (player != null) 
			{
				// Enums travel as int and are cast back to Power and Team on receive.
				stream.SendNext((int)player.currentPower);

                stream.SendNext(player.initialised);
				stream.SendNext ((int)player.curTeam);
				stream.SendNext (player.playerName);
				stream.SendNext (anime.GetFloat ("Vmove"));
				stream.SendNext (anime.GetFloat ("Hmove"));
				stream.SendNext (anime.GetBool ("Jumping"));
				stream.SendNext (anime.GetBool ("Crouching"));
			}
        }
		else 
		{
            // Network player, receive data
			realPosition = (Vector3)stream.ReceiveNext ();
			realRotation = (Quaternion)stream.ReceiveNext ();
			gameObject.GetComponent<HealthSystem> ().currentSheildValue = (float)stream.ReceiveNext();

			if (player != null) 
			{
				player.currentPower = (Power)(int)stream.ReceiveNext ();
				bool initiated = (bool)stream.ReceiveNext();
				// Init runs only on the first stream where the owner is initialised and this copy
				// is not yet.
				if (initiated && !player.initialised)
				{
					player.Init();
				}
				player.curTeam = (Team)(int)stream.ReceiveNext();
				player.playerName = (string)stream.ReceiveNext ();
				anime.SetFloat("Vmove", (float) stream.ReceiveNext ());
				anime.SetFloat("Hmove", (float)stream.ReceiveNext());
				anime.SetBool ("Jumping", (bool)stream.ReceiveNext ());
				anime.SetBool ("Crouching", (bool)stream.ReceiveNext());

			}
		}
	}
}
