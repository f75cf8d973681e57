using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class AlwaysFocusUIInput : MonoBehaviour {

	private UIInput mInput;
	
	// Use this for initialization
	void Start () {
	
		mInput = GetComponent<UIInput>();
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// When the input is unfocused and text was typed this frame, it takes focus and forwards
		// that text as OnInput to this GameObject's components.
		if(!mInput.selected && !string.IsNullOrEmpty(Input.inputString))
		{
			mInput.selected = true;
			SendMessage("OnInput", Input.inputString);
		}
	}
}
