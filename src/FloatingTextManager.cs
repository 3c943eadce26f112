using UnityEngine;

// The damage numbers and battle words over the hero and the monster: the same pool of SimpleFloatingText
// as SimpleFloatingTextManager, on the battle layer, with an instance of its own.
public class FloatingTextManager : SimpleFloatingTextManager
{
	public static new FloatingTextManager instance = null;

	void Awake()
	{
		instance = this;
	}

	public void showFloatingText(string _text, float _x, float _y, int _color, bool _isCritical = false)
	{
		showSimpleFloatingText(_text, _x, _y, _color, _isCritical);
	}
}
