/*
 * Shows one of three sprites on this object's SpriteRenderer; assigning state swaps the sprite at
 * once, and Start begins in the normal state.
 */
using UnityEngine;

public class Block : MonoBehaviour {

	public Sprite normalSprite;
	public Sprite selectedSprite;
	public Sprite delSprite;

	public enum StateType{
		STATE_NORMAL = 0,
		STATE_SELECTED = 1,
		STATE_DEL = 2
	};

	private StateType _state;

	/// <summary>
	/// Any state other than normal or deleted shows the selected sprite.
	/// </summary>
	public StateType state{
		get{return _state;}
		set{_state=value; 
			if(state==StateType.STATE_NORMAL){
				SetNormal();
			}
			else if(state==StateType.STATE_DEL){
				SetDeled();
			}else{
				SetSelected();
			}
		}
	}

	//方块类型
	public int colorType = 0;

	/// <summary>
	/// Fetched in Start; the state setter uses it.
	/// </summary>
	private SpriteRenderer _render;

	// Use this for initialization
	void Start () {
		_render = GetComponent<SpriteRenderer>();
		state = StateType.STATE_NORMAL;
	}

	void SetNormal()
	{
		_render.sprite=normalSprite;
	}
	
	void SetSelected()
	{
		_render.sprite=selectedSprite;
	}
	
	void SetDeled()
	{
		_render.sprite=delSprite;
	}
}
