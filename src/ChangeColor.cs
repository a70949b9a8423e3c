/*
 * Tints the second-to-last material of this mesh. While SelectCar.changingColor is set, it fades
 * toward SelectCar.curCarColor; otherwise, once Game.instance exists, it applies the saved color
 * one time. The static timer is a single clock shared by every instance, and whichever instance
 * passes the limit clears the shared flag.
 */
using UnityEngine;

public class ChangeColor : MonoBehaviour {

    public float ChangeColorSpeed;	//Change colors speed

    private static float changeTime = 0;

    private bool changed = false;

    void OnBecameVisible()
    {
        changeTime = 0f;
    }

    void OnBecameInvisible()
    {
        changeTime = 0f;
    }

    void Update()
    {
        if (SelectCar.changingColor)
        {
            changeTime += Time.deltaTime * ChangeColorSpeed;
            // The timer grows by deltaTime times speed, so a speed of 2 ends the fade after about
            // 1.5 seconds and snaps the color to the exact target.
            if (changeTime > 3f)
            {
                changeTime = 0f;
                SelectCar.changingColor = false;

                transform.GetComponent<MeshRenderer>().materials[transform.GetComponent<MeshRenderer>().materials.Length - 2].color = SelectCar.curCarColor;
            }

            transform.GetComponent<MeshRenderer>().materials[transform.GetComponent<MeshRenderer>().materials.Length - 2].color = Color.Lerp(transform.GetComponent<MeshRenderer>().materials[transform.GetComponent<MeshRenderer>().materials.Length - 2].color, SelectCar.curCarColor, Time.deltaTime * ChangeColorSpeed);
        }
        else if(!changed && null != Game.instance)
        {
            changed = true;
            transform.GetComponent<MeshRenderer>().materials[transform.GetComponent<MeshRenderer>().materials.Length - 2].color = Global.COLOR_VALUE[PlayerData.curColorIdx[PlayerData.curCarIdx]];
        }
    }
    public static void resetChangeTime()
    {
        changeTime = 0f;
    }
}
