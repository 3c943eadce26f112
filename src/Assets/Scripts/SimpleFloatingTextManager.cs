/*
 * Recycles the SimpleFloatingText children found at Start as a ring: each show uses the next entry
 * and wraps to zero after the last, so the oldest text is reused once all are used.
 */
using UnityEngine;

public class SimpleFloatingTextManager : MonoBehaviour
{
	public static SimpleFloatingTextManager instance	=	null;

	SimpleFloatingText[]	simpleFloatingTexts;

	int	simpleFloatingTextId;


	void Awake()
	{
		instance = this;
	}


	void Start()
	{
		simpleFloatingTexts	=	GetComponentsInChildren<SimpleFloatingText>();
		hideAll();
	}


	void Update()
	{

	}


	public void showSimpleFloatingText(string _text, float _x, float _y, int _color, bool _isCritical = false)
	{
		simpleFloatingTexts[simpleFloatingTextId].show(_text, _x, _y, _color, _isCritical);
		// Moving it to last sibling draws it above the other texts.
		simpleFloatingTexts[simpleFloatingTextId].transform.SetAsLastSibling();

		simpleFloatingTextId++;

		if(simpleFloatingTextId == simpleFloatingTexts.Length)
		{
			simpleFloatingTextId = 0;
		}
	}


	public void hideAll()
	{
		for(int i = 0; i < simpleFloatingTexts.Length; i++)
		{
			simpleFloatingTexts[i].gameObject.SetActive(false);
		}
	}
}
