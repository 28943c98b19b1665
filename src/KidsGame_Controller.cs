/*
 * Shuffles the sprites and gives the first three to the first three spots. Each spot gets its
 * image and its Name, which SpotManager compares with unit tags, so both lists need at least three
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class KidsGame_Controller : MonoBehaviour {

    public List<Sprite> sprites;
    public List<SpotManager> spots;
    
    // Use this for initialization
    void Start ()
    {
        Shuffle(sprites);
    	for (int i = 0; i < 3; i++)
	    {
		    spots[i].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = sprites[i];
		    spots[i].Name = sprites[i].name;
	    }
    }
    
    // Update is called once per frame
    void Update () {
		
    }
    
    public void Shuffle(List<Sprite> ts) {
     
        var count = ts.Count;
        var last = count - 1;
        
        for (var i = 0; i < last; ++i) {
            
            // Fisher–Yates: integer Random.Range excludes its upper bound, so r lies in
            // i..count-1.
            var r = Random.Range(i, count);
            var tmp = ts[i];
            ts[i] = ts[r];
            ts[r] = tmp;
        }
    }
}
