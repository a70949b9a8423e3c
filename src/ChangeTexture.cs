/*
 * Puts a decal texture on the last material of this mesh. While changingDecal is set it uses the
 * decal picked in SelectCar; otherwise, once Game.instance exists, it applies the saved decal one
 * time.
 */
using UnityEngine;

public class ChangeTexture : MonoBehaviour 
{
    //Information about decals
	public Texture[] texture;

    private bool changed = false;
	
	// Update is called once per frame
	void Update () 
    {
        if (SelectCar.changingDecal)
        {
            // An out-of-range index leaves the flag set, so this check repeats every frame until a
            // valid decal index arrives.
            if (SelectCar.curCarDecal >= 0 && SelectCar.curCarDecal < texture.Length)
            {
                SelectCar.changingDecal = false;
                transform.GetComponent<MeshRenderer>().materials[transform.GetComponent<MeshRenderer>().materials.Length - 1].mainTexture = texture[SelectCar.curCarDecal];
            }
        }
        else if (!changed && null != Game.instance)
        {
            changed = true;
            transform.GetComponent<MeshRenderer>().materials[transform.GetComponent<MeshRenderer>().materials.Length - 1].mainTexture = texture[PlayerData.curDecalIdx[PlayerData.curCarIdx]];
        }
    }
}
