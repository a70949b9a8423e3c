/*
 * Drives a car model's visuals. init sets the wheel spin vector, hides the four lights and shows
 * the renderers. move spins each wheel once per physics step. flashCar starts a blink that
 * updateState advances for one second, toggling every renderer in flashRender and zeroing the
 * rigidbody's motion. Renderers must first be gathered with checkFlashRender, or a flash has
 * nothing to blink.
 */
using UnityEngine;
using System.Collections.Generic;

public class Car : MonoBehaviour 
{
	public Transform[]		wheels;
	public Global.Axis		wheelRotateAxis;
	public Transform		lightFL;
	public Transform		lightFR;
	public Transform		lightBL;
	public Transform		lightBR;

	[HideInInspector]
	public bool				flashState;

	protected Transform		trans;
	protected Vector3		wheelRotateSpeed;
	protected Rigidbody		rigid;
	protected float			flashTime;
	public float			wheelSpeed = 5f;
	protected float			initSpeed = 50f;
	protected float			moveSpeed = 50f;
	protected List<Renderer>	flashRender = new List<Renderer>();
	protected float			flashInterval = 0.2f;

	/// <summary>
	/// The switch picks a unit vector and the later multiply scales it by wheelSpeed. Because the
	/// switch reassigns the vector first for each of the six listed axes, calling init again does
	/// not compound the scale.
	/// </summary>
	public virtual void init(bool revive)
	{
		switch (wheelRotateAxis)
		{
			case Global.Axis.Left:		wheelRotateSpeed = Global.VECTOR_LEFT; break;
			case Global.Axis.Right:		wheelRotateSpeed = Global.VECTOR_RIGHT; break;
			case Global.Axis.Forward:	wheelRotateSpeed = Global.VECTOR_FORWARD; break;
			case Global.Axis.Back:		wheelRotateSpeed = Global.VECTOR_BACK; break;
			case Global.Axis.Up:		wheelRotateSpeed = Global.VECTOR_UP; break;
			case Global.Axis.Down:		wheelRotateSpeed = Global.VECTOR_DOWN; break;
		}
		lightFL.gameObject.SetActive(false);
		lightFR.gameObject.SetActive(false);
		lightBL.gameObject.SetActive(false);
		lightBR.gameObject.SetActive(false);
		wheelRotateSpeed *= wheelSpeed;
		flashState = false;
		flashTime = 0f;
		flashInterval = 0;
		updateFlashRender(true);
	}

	protected virtual void move()
	{
		for (int i = wheels.Length - 1; i >= 0; --i)
		{
			// Transform.Rotate takes Euler degrees, so with wheelSpeed 5, moveSpeed 50 and a 0.02
			// s fixed step, each wheel turns 5 * 50 * 0.02 = 5 degrees per call.
			wheels[i].Rotate(wheelRotateSpeed * moveSpeed * Time.fixedDeltaTime, Space.Self);
		}
	}

	protected virtual void updateState()
	{
		if (flashState)
		{
			flashTime += Time.fixedDeltaTime;
			
			if (flashTime < 1)
			{
				flashInterval += Time.fixedDeltaTime;
				
				// flashCar starts flashInterval at 0.1, so the first step after it already passes
				// this test and blinks at once; later blinks come roughly every 0.1 s.
				if (flashInterval > 0.1f)
				{
					flashInterval = 0;
					resetRigid();
					
					if (flashRender.Count > 0)
					{
						// Sets every renderer to the opposite of the first one's state, so all of
						// them blink in step.
						updateFlashRender(!(flashRender[0].enabled));
					}
				}
			}
			else
			{
				flashState = false;
				flashTime = 0f;
				updateFlashRender(true);
			}
		}
	}

	#region outer call
	protected virtual void setMoveSpeed(float speed)
	{
		moveSpeed = speed;
	}
	
	protected virtual void checkFlashRender(Transform obj)
	{
		Renderer renderer = obj.GetComponent<Renderer>();
		if (null != renderer)
		{
			flashRender.Add(renderer);
		}
		// Walks depth-first through all descendants, and each call appends, so gathering the same
		// object twice lists its renderers twice.
		for (int i = obj.childCount - 1; i >= 0; --i)
		{
			checkFlashRender(obj.GetChild(i));
		}
	}

	public virtual void updateFlashRender(bool state)
	{
		for (int i = flashRender.Count - 1; i >= 0; --i)
		{
			flashRender[i].enabled = state;
		}
	}

	public virtual void flashCar(int lossLife)
	{
		// Motion is zeroed on every call, even when the flash itself is skipped because the player
		// car is not ready or the game is paused.
		resetRigid();
		if (!PlayerCar.isReady || GameUI.paused)
			return;
		
		// A hit during a running flash only restarts the one-second window, without resetting the
		// blink timing.
		if (flashState)
		{
			flashTime = 0;
			return;
		}
		flashState = true;
		flashInterval = 0.1f;
		flashTime = 0f;
	}

	public float getMass()
	{
		return rigid.mass;
	}

	public virtual void resetRigid()
	{
		if (null != rigid)
		{
			rigid.velocity = Global.VECTOR_ZERO;
			rigid.angularVelocity = Global.VECTOR_ZERO;
		}
	}

	public virtual void brake(float toSpeed)
	{
		setMoveSpeed(toSpeed);
	}
	#endregion
}
