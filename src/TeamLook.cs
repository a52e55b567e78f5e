/*
 * Once the parent PlayerController is initialised, each frame recolours the body and the sniper,
 * shotgun and rifle models for the player's team. While stunned, the body uses frozen materials.
 * stunArt sends the StunArt RPC so that stunned changes on every client and all of them show the
 * frozen look.
 */
using UnityEngine;

public class TeamLook : MonoBehaviour
{
    /// <summary>
    /// Chooses the frozen body set over the normal one.
    /// </summary>
    public bool stunned;

    /// <summary>
    /// The body arrays replace the SkinnedMeshRenderer's whole material list, so each one needs an
    /// entry for every submesh.
    /// </summary>
    public Material[] mat_teamRed;
    public Material[] mat_teamBlue;

    public Material[] mat_teamRedFrozen;
    public Material[] mat_teamBlueFrozen;

    public GameObject sniperModel;
    public Material[] mat_sniperModelR;
    public Material[] mat_sniperModelB;

    public GameObject shotgunModel;
    public Material[] mat_shotgunModelR;
    public Material[] mat_shotgunModelB;

    public GameObject rifleModel;
    public Material[] mat_rifleModelR;
    public Material[] mat_rifleModelB;

    private Material[] matSniper;
    private Material[] matShotgun;
    private Material[] matrifle;

    private MeshRenderer[] rendSniper;
    private MeshRenderer[] rendShotgun;
    private MeshRenderer[] rendrifle;

    private Material[] mat;
    // Use this for initialization
    void Start()
    {
        // These are cached here but fetched again each frame in Update.
        rendSniper = sniperModel.GetComponentsInChildren<MeshRenderer>();
        rendShotgun = shotgunModel.GetComponentsInChildren<MeshRenderer>();
        rendrifle = rifleModel.GetComponentsInChildren<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {

        if (GetComponentInParent<PlayerController>() != null)
        {
            if (GetComponentInParent<PlayerController>().initialised == true)
            {
                mat = GetComponent<SkinnedMeshRenderer>().sharedMaterials;

                // Any team other than Red, including None, gets the blue materials.
                if (GetComponentInParent<PlayerController>().curTeam == Team.Red)
                {
                    if (!stunned)
                    {
                        mat = mat_teamRed;
                    }
                    else
                    {
                        mat = mat_teamRedFrozen;
                    }
                    matSniper = mat_sniperModelR;
                    matShotgun = mat_shotgunModelR;
                    matrifle = mat_rifleModelR;

                }

                else
                {
                    if (!stunned)
                    {
                        mat = mat_teamBlue;
                    }
                    else
                    {
                        mat = mat_teamBlueFrozen;
                    }

                    matSniper = mat_sniperModelB;
                    matShotgun = mat_shotgunModelB;
                    matrifle = mat_rifleModelB;
                }

                // Renderers are paired with materials by their order in GetComponentsInChildren,
                // so each array needs at least as many entries as there are renderers; for
                // example, three sniper renderers take entries 0, 1 and 2.
                rendSniper = sniperModel.GetComponentsInChildren<MeshRenderer>();
                int index = 0;
                foreach (MeshRenderer childrenRendSniper in rendSniper)
                {
                    // Only the first material slot of each renderer is set.
                    childrenRendSniper.material = matSniper[index];
                    index++;
                }

                rendShotgun = shotgunModel.GetComponentsInChildren<MeshRenderer>();
                index = 0;
                foreach (MeshRenderer childrenRendShotgun in rendShotgun)
                {
                    childrenRendShotgun.material = matShotgun[index];
                    index++;
                }

                rendrifle = rifleModel.GetComponentsInChildren<MeshRenderer>();
                index = 0;
                foreach (MeshRenderer childrenRendRifle in rendrifle)
                {
                    childrenRendRifle.material = matrifle[index];
                    index++;
                }
                GetComponent<SkinnedMeshRenderer>().materials = mat;
            }
        }
    }

    /// <summary>
    /// Needs a PhotonView on the same object; the call reaches every client, including this one.
    /// </summary>
    public void stunArt(bool enabled)
    {

        GetComponent<PhotonView>().RPC("StunArt", PhotonTargets.All, enabled);
    }


    /// <summary>
    /// Only stores the flag; the materials change on the next Update.
    /// </summary>
    [RPC]
    void StunArt(bool enabled)
    {
        stunned = enabled;
    }
}
