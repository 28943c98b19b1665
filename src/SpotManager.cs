/*
 * Colours a drop spot by what it holds: yellow when it has at most one child, otherwise green or
 * red depending on whether a DDUnit child's tag equals Name, which KidsGame_Controller assigns.
 */
using UnityEngine;

public class SpotManager : MonoBehaviour {

    public string Name {get; set;}
    
    // props
    private UnityEngine.UI.Image _image;
    
    // Use this for initialization
    void Start ()
    {
        _image = GetComponent<UnityEngine.UI.Image>();
    }

    // Update is called once per frame
    void Update () {
        // KidsGame_Controller puts the spot's picture in child 0, so a single child means no unit
        // has been dropped in.
        if (transform.childCount <= 1)
        {
            _image.color = Color.yellow;
        }
        else
        {
            CheckCardIn();
        }
	}

    public void CheckCardIn()
    {
        // Each DDUnit child overwrites the colour, so the last one decides.
        foreach (Transform child in transform)
        {
            DDUnit ddUnit = child.GetComponent<DDUnit>();
            if (ddUnit)
            {
                if (ddUnit.tag == Name)
                {
                    _image.color = Color.green;
                }
                else
                {
                    _image.color = Color.red;
                }
            }
        }
    }
    
}
