/// <summary>
/// Each frame, q and e roll the object tagged with the player prefix plus "Ship" one degree about
/// its x axis. The horizontal axis yaws the object tagged with the prefix alone in world space,
/// banks the ship up to 45 degrees toward the turn, and slides the player sideways through its
/// CharacterController. With neither input, the roll eases back toward level one degree a frame.
/// angle counts the net degrees of roll applied, so every Rotate on x is paired with a step of
/// angle, and Start must run first to store the prefix every look-up uses.
/// </summary>
[System.Serializable]
public class rotateShip : UnityEngine.MonoBehaviour
{
	public int angle;
	public object player = null;
	/// <summary>
	/// Held boxed, so it is compared through the Boo runtime helpers rather than with C# operators.
	/// </summary>
	private object horizontalInput = null;
	
	public rotateShip() {}
	public virtual  void Start()
	{
		this.player = GameMenu.playerController.activePlayer.playerTag;
		this.angle = 0;
		this.horizontalInput = 0;
	}
	
	public virtual  void Update()
	{
		bool keyPressed = false;
		// The raw axis only picks the branch; the yaw amount below reads the smoothed GetAxis, so
		// the turn rate can lag behind a key press.
		this.horizontalInput = UnityEngine.Input.GetAxisRaw("Horizontal");
		UnityEngine.Vector3 forward = this.transform.forward;
		UnityEngine.Vector3 right = this.transform.right;
		if (UnityEngine.Input.GetKey("q") || UnityEngine.Input.GetKey("e"))
		{
			keyPressed = true;
		}
		if (keyPressed)
		{
			// With q and e held together both steps run, so angle ends unchanged, though the ship
			// is turned by +1 and then -1 degree.
			if (UnityEngine.Input.GetKey("e"))
			{
				this.angle++;
				UnityEngine.GameObject.FindWithTag((string) Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", this.player, "Ship"), typeof(string))).transform.Rotate(1, 0, 0);
			}
			if (UnityEngine.Input.GetKey("q"))
			{
				this.angle--;
				UnityEngine.GameObject.FindWithTag((string) Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", this.player, "Ship"), typeof(string))).transform.Rotate(-1, 0, 0);
			}
		}
		else
		{
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.horizontalInput, 0))
			{
				// Reached only with no key and no horizontal input. C# % keeps the sign, so -370
				// becomes -10, which then eases back by +1 a frame; an angle of 45 takes 45 frames
				// to reach 0.
				this.angle %= 360;
				if (this.angle < 0)
				{
					UnityEngine.GameObject.FindWithTag((string) Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", this.player, "Ship"), typeof(string))).transform.Rotate(1, 0, 0);
					this.angle++;
				}
				else
				{
					if (this.angle > 0)
					{
						UnityEngine.GameObject.FindWithTag((string) Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", this.player, "Ship"), typeof(string))).transform.Rotate(-1, 0, 0);
						this.angle--;
					}
				}
			}
			else
			{
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", this.horizontalInput, 0)))
				{
					UnityEngine.GameObject.FindWithTag((string) Boo.Lang.Runtime.RuntimeServices.Coerce(this.player, typeof(string))).transform.Rotate(0, UnityEngine.Input.GetAxis("Horizontal") * UnityEngine.Time.deltaTime * 50, 0, UnityEngine.Space.World);
					// Banking stops at 45; if q or e has already rolled past it, this leaves the
					// roll as it is.
					if (this.angle < 45)
					{
						UnityEngine.GameObject.FindWithTag((string) Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", this.player, "Ship"), typeof(string))).transform.Rotate(1, 0, 0);
						this.angle++;
					}
					// move is speed divided by 10 in integers, so a speed of 95 gives 9 and a
					// speed under 10 gives no sideways slide; the move is then scaled by
					// deltaTime.
					int move = ((characterMovement) UnityEngine.GameObject.FindWithTag((string) Boo.Lang.Runtime.RuntimeServices.Coerce(this.player, typeof(string))).GetComponent(typeof(characterMovement))).speed / 10;
					((UnityEngine.CharacterController) UnityEngine.GameObject.FindWithTag((string) Boo.Lang.Runtime.RuntimeServices.Coerce(this.player, typeof(string))).GetComponent(typeof(UnityEngine.CharacterController))).Move(UnityEngine.GameObject.FindWithTag((string) Boo.Lang.Runtime.RuntimeServices.Coerce(this.player, typeof(string))).transform.right * (move * UnityEngine.Time.deltaTime));
				}
				else
				{
					UnityEngine.GameObject.FindWithTag((string) Boo.Lang.Runtime.RuntimeServices.Coerce(this.player, typeof(string))).transform.Rotate(0, UnityEngine.Input.GetAxis("Horizontal") * UnityEngine.Time.deltaTime * 50, 0, UnityEngine.Space.World);
					// Mirrors the branch above: a left turn banks down to -45, and the move below
					// is along -right.
					if (this.angle > -45)
					{
						UnityEngine.GameObject.FindWithTag((string) Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", this.player, "Ship"), typeof(string))).transform.Rotate(-1, 0, 0);
						this.angle--;
					}
					int move = ((characterMovement) UnityEngine.GameObject.FindWithTag((string) Boo.Lang.Runtime.RuntimeServices.Coerce(this.player, typeof(string))).GetComponent(typeof(characterMovement))).speed / 10;
					((UnityEngine.CharacterController) UnityEngine.GameObject.FindWithTag((string) Boo.Lang.Runtime.RuntimeServices.Coerce(this.player, typeof(string))).GetComponent(typeof(UnityEngine.CharacterController))).Move(UnityEngine.GameObject.FindWithTag((string) Boo.Lang.Runtime.RuntimeServices.Coerce(this.player, typeof(string))).transform.right * (-move * UnityEngine.Time.deltaTime));
				}
			}
		}
	}
	
	public virtual  void Main()
	{
	}
}
