/*
 * Each time the object is enabled, it is put back at the centre and slid in over 2 seconds from
 * one of four screen edges chosen at random. exitAnimation slides it off toward a random edge over
 * 1.25 seconds, and iTween's oncomplete callback then calls hideObject to deactivate it.
 */
using UnityEngine;

public class DialogAnimation : MonoBehaviour {

	void OnEnable () {
        playAnimation();

    }


    void playAnimation()
    {
        // Random.Range with int arguments excludes the upper bound, so this draws 1 to 9999, and %
        // 4 maps it to 0 to 3. For example, 9998 % 4 = 2, which slides in from y 0, and a result
        // of 0 takes the final else branch.
        int AnimType = Random.Range(1, 10000) % 4;
        // MoveFrom animates from the given value to the current position, so this reset fixes the
        // end point of every entry slide.
        gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        if (AnimType == 1)
        {
            iTween.MoveFrom(gameObject, iTween.Hash("x", 0f, "time", 2f));
        }
        else if(AnimType == 2)
        {
            iTween.MoveFrom(gameObject, iTween.Hash("y", 0f, "time", 2f));
        }
        else if (AnimType == 3)
        {
            iTween.MoveFrom(gameObject, iTween.Hash("y", Screen.height, "time", 2f));
        }
        else 
        {
            iTween.MoveFrom(gameObject, iTween.Hash("x", Screen.width, "time", 2f));
        }
    }

    public void exitAnimation()
    {
        int AnimType = Random.Range(1, 10000) % 4;

        if (AnimType == 1)
        {
            // iTween looks up "hideObject" by name on this GameObject, so renaming that method
            // silently stops the dialog from being deactivated.
            iTween.MoveTo(gameObject, iTween.Hash("x", Screen.width*2, "time", 1.25f,"oncomplete", "hideObject"));
        }
        else if (AnimType == 2)
        {
            iTween.MoveTo(gameObject, iTween.Hash("y", -(Screen.height*2), "time", 1.25f, "oncomplete", "hideObject"));
        }
        else if (AnimType == 3)
        {
            iTween.MoveTo(gameObject, iTween.Hash("y", Screen.height*2, "time", 1.25f, "oncomplete", "hideObject"));
        }
        else
        {
            iTween.MoveTo(gameObject, iTween.Hash("x", -(Screen.width*2), "time", 1.25f, "oncomplete", "hideObject"));
        }

        
    }

    public void hideObject()
    {   
        gameObject.SetActive(false);
    }
}
