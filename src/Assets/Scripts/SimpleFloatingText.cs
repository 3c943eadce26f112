/*
 * Shows a short text at a given local position, floats it upward and hides it after 0.75 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleFloatingText : MonoBehaviour
{
	private Text		text;
	private float		timer;
	public Color		color_1;
	public Color		color_2;
	public Color		color_3;
	private Vector3     position;
	private Vector3     scale_1;
	private Vector3     scale_2;

	void Awake()
	{
		text	= GetComponentInChildren<Text>();
		position= new Vector3(0f,0f,0f);
		scale_1 = new Vector3(1f,1f,1f);
		scale_2 = new Vector3(1.5f,1.5f,1f);
		timer	= 0f;
		text.color = color_3;
	}

	void Start()
	{
	}

	void Update()
	{
		if( timer > 0f )
		{
			timer		-= Time.deltaTime;
			// The text rises 160 units per second, about 120 units over its 0.75 s lifetime.
			position.y	+= 160f * Time.deltaTime;
			transform.localPosition = position;
			if( timer <= 0f )
			{
				gameObject.SetActive(false);
			}
		}
	}

	public void show( string _text, float _x, float _y, int _color, bool _isCritical )
	{
		gameObject.SetActive(true);
		text.text = _text;
		// Color code 1 or 2 picks color_1 or color_2; any other value falls back to color_3.
		text.color = _color == 1 ? color_1 : _color == 2 ? color_2 : color_3;
		position.x = _x;
		position.y = _y;
		transform.localPosition = position;
		// Critical text is drawn 1.5 times larger.
		transform.localScale    = _isCritical ? scale_2 : scale_1;
		timer = 0.75f	;
	}
}
