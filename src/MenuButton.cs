/*
 * Tints the button's child Text to follow the Button's colour block, as the original text colour
 * times the state colour times colorMultiplier. Pointer enter and up use highlightedColor, down
 * uses pressedColor, exit uses normalColor, and any event while the button is not interactable
 * uses disabledColor. Update catches interactable changes made from code by comparing with last
 * frame's value. The text and base colour are cached in Start, so pointer events before Start
 * would find them unset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class MenuButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler {

	private Text txt;
	private Color baseColor;
	private Button btn;
	private bool interactableDelay;

	void Start () {
		txt = GetComponentInChildren<Text>();
		// Tints always multiply this first colour, so they never compound; white text times a 0.5
		// grey state colour with multiplier 1 gives 0.5 grey.
		baseColor = txt.color;
		btn = gameObject.GetComponent<Button>();
		interactableDelay = btn.interactable;
	}

	void Update() {
		if (btn.interactable != interactableDelay) {
			if (btn.interactable == true) {
				txt.color = baseColor * btn.colors.normalColor * btn.colors.colorMultiplier;
			}
			else {
				txt.color = baseColor * btn.colors.disabledColor * btn.colors.colorMultiplier;
			}
		}
		// Stored after the check, so a change of interactable is applied once, on the frame it is
		// seen.
		interactableDelay = btn.interactable;
	}

	public void OnPointerEnter(PointerEventData eventData) {
		if (btn.interactable == true) {
			txt.color = baseColor * btn.colors.highlightedColor * btn.colors.colorMultiplier;
		}
		else {
			txt.color = baseColor * btn.colors.disabledColor * btn.colors.colorMultiplier;
		}
	}

	public void OnPointerDown(PointerEventData eventData) {
		if (btn.interactable == true) {
			txt.color = baseColor * btn.colors.pressedColor * btn.colors.colorMultiplier;
		}
		else {
			txt.color = baseColor * btn.colors.disabledColor * btn.colors.colorMultiplier;
		}
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (btn.interactable == true) {
			txt.color = baseColor * btn.colors.highlightedColor * btn.colors.colorMultiplier;
		}
		else {
			txt.color = baseColor * btn.colors.disabledColor * btn.colors.colorMultiplier;
		}
	}

	public void OnPointerExit(PointerEventData eventData) {
		if (btn.interactable == true) {
			txt.color = baseColor * btn.colors.normalColor * btn.colors.colorMultiplier;
		}
		else {
			txt.color = baseColor * btn.colors.disabledColor * btn.colors.colorMultiplier;
		}
	}
}
