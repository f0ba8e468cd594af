using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Player()
    {
        SceneManager.LoadScene("Scene_1");
    }

    public void Lose()
    {
        SceneManager.LoadScene("Menu");
    }
    public void win()
    {
        SceneManager.LoadScene("Win");
    }

    public void Exit()
    {
        Application.Quit();
    }

}
