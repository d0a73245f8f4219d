/*
 * Shakes a button's icon with an Animator trigger when the quests service reports new quests, and
 * stops the shake on click. Start reads the flag once and then calls OnEnable itself, because
 * Unity runs OnEnable before Start, so the first automatic OnEnable still sees the flag as false.
 */
using UnityEngine;
using UnityEngine.UI;
using FurFight.Framework.Social;
using FurFight.Framework.Services;

public class ButtonAnimator : MonoBehaviour {
	[SerializeField]Animator _iconAnimator;
    bool _newQuestsAvailable = false;

	Button _button;

    public void Start()
    {
        _newQuestsAvailable = Container.Get<QuestsManager>().NewQuestsAvailable;

        OnEnable();
    }


	void OnEnable()
	{
        _button = GetComponent<Button>();
        _button.onClick.AddListener(OnButtonClicked);
     
        if(_newQuestsAvailable) 
        {
            ShakeButton();
        }
	}

    void OnDestroy()
    {
        _button.onClick.RemoveListener(OnButtonClicked);
    }

    public void OnButtonClicked()
    {
        _newQuestsAvailable = false;
        StopShakeButton();
    }


	void ShakeButton(){
		_iconAnimator.SetTrigger("shakeIconTrigger");
	}

	void StopShakeButton(){
		_iconAnimator.SetTrigger("stopShakeIconTrigger");
	}
}
