/*
 * Shows this decal's renderer only while the player's UV torch is on. The state is set once in
 * Start, then Update corrects it whenever the torch and the renderer disagree.
 */
using UnityEngine;

public class UVDecal : MonoBehaviour {

	PlayerScript _playerScript;

	void Awake()
	{
		_playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
	}
	// Use this for initialization
	void Start () {
		GetComponent<Renderer>().enabled = (_playerScript._torchScript.uvTorchClass.isOn ? true : false);
	}
	
	// Update is called once per frame
	void Update () {
		// The renderer is written only when its state differs from the torch.
		if(_playerScript._torchScript.uvTorchClass.isOn && !GetComponent<Renderer>().enabled)
			GetComponent<Renderer>().enabled = true;
		if(!_playerScript._torchScript.uvTorchClass.isOn && GetComponent<Renderer>().enabled)
			GetComponent<Renderer>().enabled = false;
	}
}
