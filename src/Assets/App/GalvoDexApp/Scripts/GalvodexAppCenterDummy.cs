using UnityEngine;

[System.Serializable]
public class GalvodexAppCenterDummy : MonoBehaviour {

	 public GalvodexAppCenterDummy () {
	
	}

    // Use this for initialization
    virtual public void Start() {

    }

    // Update is called once per frame
    virtual public void Update() {

    }

}
