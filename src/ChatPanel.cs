/*
 * Flips a shown flag and fires the Animator's "ToggleChat" trigger on each toggle.
 */
using UnityEngine;

public class ChatPanel : MonoBehaviour {

	private bool showing;
	private Animator anim;

	// Use this for initialization
	void Start () {
		showing = false;
		anim = GetComponent<Animator>();
	}
	
	public void ToggleChat()
	{
		showing = !showing;
		anim.SetTrigger("ToggleChat");
	}
}
