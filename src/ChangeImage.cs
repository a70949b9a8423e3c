/*
 * Alternates two images every 20 frames: frames 20, 60 and 100 show image1, and frames 40 and 80
 * show image2.
 */
using UnityEngine;

public class ChangeImage : MonoBehaviour
{
    public Transform image1;
    public Transform image2;
	void Update () 
    {
        // Before frame 20 neither method runs, so the images keep the active states set in the
        // scene.
        if (Time.frameCount % 20 == 0 && Time.frameCount % 40 != 0)
        {
            ShowOne();
        }
        if (Time.frameCount % 40 == 0)
        {
            ShowTwo();
        }
	}
    void ShowOne()
    {
        image1.gameObject.SetActive(true);
        image2.gameObject.SetActive(false);
    }

    void ShowTwo()
    {
        image2.gameObject.SetActive(true);
        image1.gameObject.SetActive(false);
    }
}
