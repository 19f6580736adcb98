using UnityEngine;

public class MenuButtonAnimations : MonoBehaviour {
    public Animator anim;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// Guards keep the Animator bool from being re-set every hover event.
    /// </summary>
    public void MoveButton()
    {
        if(!anim.GetBool("onHover"))
        {
            anim.SetBool("onHover", true);
        }
    }
    public void MoveButtonBack()
    {
        if(anim.GetBool("onHover"))
        {
            anim.SetBool("onHover", false);
        }
    }
}
