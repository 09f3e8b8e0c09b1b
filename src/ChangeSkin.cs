/*
 * Applies one of two materials to this object's Renderer, either locally through SetSkin or on
 * every client through a buffered Photon RPC that also activates the object first.
 */
using Photon.Pun;
using UnityEngine;

public class ChangeSkin : MonoBehaviour
{
    PhotonView photonView;
    public Material skin1;
    public Material skin2;

    public int price;

    Renderer _renderer;

    public void SetSkin(int id)
    {
        _renderer = GetComponent<Renderer>();

        // "Skin" holds 1 or 2: 2 selects skin2, any other id (0 on a fresh save) skin1.
        _renderer.material = id == 2 ? skin2 : skin1;
    }

    public void SetSkinMP(int id)
    {
        photonView = gameObject.GetComponent<PhotonView>();

        // AllBufferedViaServer relays the call through the server to every client and keeps it
        // buffered, so players who join later also receive the skin.
        photonView.RPC("SetSkinPhoton", RpcTarget.AllBufferedViaServer, id);
    }

    [PunRPC]

    public void SetSkinPhoton(int id)
    {
        gameObject.SetActive(true);
        _renderer = GetComponent<Renderer>();

        _renderer.material = id == 2 ? skin2 : skin1;
    }
}
