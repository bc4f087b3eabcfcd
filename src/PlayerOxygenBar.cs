/*
 * Drains an oxygen value from 1 toward 0 each frame, shows it as the fill and gradient colour of a
 * UI image, and calls the player's death routine once when it runs out. Start fills the bar and
 * turns draining on. Other code can pause or resume draining, set or refill the value, and show or
 * hide the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerOxygenBar : MonoBehaviour {
	public UIAnchor oxygenBar;
	bool depleteOxygen;
	public Image oxygenBarImage;
	public float oxygenLeft;
	public Gradient colorGradient;
	void Start () {
		oxygenBarImage = oxygenBar.GetComponent<Image>();
		FillOxygen();
		depleteOxygen = true;
	}

	
	void Update () {
		if(depleteOxygen){
			// At 1/11 per second, a full bar empties in about 11 seconds.
			oxygenLeft -= Time.deltaTime/11f;
			if(oxygenLeft<0)
			{
				oxygenLeft = 0;
				GetComponent<PlayerManager>().DieWithoutOxygen();
				depleteOxygen = false;
			}
			oxygenBarImage.fillAmount = oxygenLeft;
			oxygenBarImage.color = colorGradient.Evaluate(1f-oxygenLeft);
		}
		
	}
    public void SetOxygen(float amt)
    {
        oxygenLeft = amt;
        oxygenBarImage.fillAmount = oxygenLeft;
        oxygenBarImage.color = colorGradient.Evaluate(1f - oxygenLeft);
    }
	public void FillOxygen()
	{
		oxygenLeft = 1f;
		oxygenBarImage.fillAmount = oxygenLeft;
		oxygenBarImage.color = colorGradient.Evaluate(1f-oxygenLeft);
	}

	public void ShowHideOxygenLeftUI(bool show)
	{
		if(show)
		{
				oxygenBar.gameObject.SetActive(true);
		}
		else
		{
				oxygenBar.gameObject.SetActive(false);
		}  
	}

	public void StartDepletingOxygen(){
		depleteOxygen = true;
	}
	public void StopDepletingOxygen()
	{
		depleteOxygen = false;
	}
}
