/*
 * Exposes gamepad input for four XNA player slots through static calls: analog axes, direction
 * signs, button-down tests, one-frame button hits and timed rumble. Most queries read
 * GamePad.GetState directly, so they answer at any time. Hit and Rumble go through per-player
 * JoyData records that exist only after Init has run. The Buttons-based overloads also need Init,
 * because it fills the map from XNA button flags to the numbers 1 to 17 that the int overloads and
 * the ButtonHit arrays use. Each update polls every pad, records which buttons went from up to
 * down, advances the shared rumble events and sends the averaged motor strengths to the pad.
 */
namespace GarveNo
{
	using System;

	public class Joy
	{
		#region Fields
		/// <summary>
		/// Number of buttons in the 1-based numbering; it sizes each ButtonHit array and matches
		/// the seventeen entries Init adds to buttonConverter.
		/// </summary>
		private const int kiJoyPadButtonCount = 17;
		/// <summary>
		/// Capacity of the shared rumble ring buffer; an eleventh Rumble call reuses the first slot
		/// and drops whatever event it held.
		/// </summary>
		private const int maxRumbleEvents = 10;
		/// <summary>
		/// One record per PlayerIndex, indexed by its int value (One is 0, Four is 3); the slots
		/// stay null until Init runs.
		/// </summary>
		private static JoyData[] joyDataArray = new JoyData[4];
		/// <summary>
		/// Maps the int value of an XNA Buttons flag to that button's number from 1 to 17; looking
		/// up a flag that Init did not add throws KeyNotFoundException.
		/// </summary>
		static System.Collections.Generic.Dictionary<int, int> buttonConverter = new System.Collections.Generic.Dictionary<int, int>();
		#endregion

		#region BlitzMax Analog functions
		/// <summary>
		/// The overloads without a port read player one; the int overloads cast the port straight
		/// to PlayerIndex, so port 0 is player one.
		/// </summary>
		public static float Yaw()
		{
			return Yaw(0);
		}


		public static float Yaw(int port)
		{
			return Yaw((Microsoft.Xna.Framework.PlayerIndex)port);
		}


		/// <summary>
		/// Scales right stick Y from -1..1 to -180..180 and negates it, so full up gives -180.
		/// </summary>
		public static float Yaw(Microsoft.Xna.Framework.PlayerIndex index)
		{
			return Microsoft.Xna.Framework.Input.GamePad.GetState(index).ThumbSticks.Right.Y * -180;
		}


		public static float Pitch()
		{
			return Pitch(0);
		}


		public static float Pitch(int port)
		{
			return Pitch((Microsoft.Xna.Framework.PlayerIndex)port);
		}


		/// <summary>
		/// Scales right stick X from -1..1 to -180..180; half right gives 90.
		/// </summary>
		public static float Pitch(Microsoft.Xna.Framework.PlayerIndex index)
		{
			return Microsoft.Xna.Framework.Input.GamePad.GetState(index).ThumbSticks.Right.X * 180;
		}


		public static float X()
		{
			return X(0);
		}


		public static float X(int port)
		{
			return X((Microsoft.Xna.Framework.PlayerIndex)port);
		}


		public static float X(Microsoft.Xna.Framework.PlayerIndex index)
		{
			return Microsoft.Xna.Framework.Input.GamePad.GetState(index).ThumbSticks.Left.X;
		}


		public static float Y()
		{
			return Y(0);
		}


		public static float Y(int port)
		{
			return Y((Microsoft.Xna.Framework.PlayerIndex)port);
		}


		/// <summary>
		/// Negated, so pushing the stick up returns a negative value; full up gives -1.
		/// </summary>
		public static float Y(Microsoft.Xna.Framework.PlayerIndex index)
		{
			return -Microsoft.Xna.Framework.Input.GamePad.GetState(index).ThumbSticks.Left.Y;
		}


		public static float Z()
		{
			return Z(0);
		}


		public static float Z(int port)
		{
			return Z((Microsoft.Xna.Framework.PlayerIndex)port);
		}


		/// <summary>
		/// Each trigger runs from 0 to 1, so the result runs from 1 with only the left fully pulled
		/// to -1 with only the right, and is 0 when both are equal.
		/// </summary>
		public static float Z(Microsoft.Xna.Framework.PlayerIndex index)
		{
			return Microsoft.Xna.Framework.Input.GamePad.GetState(index).Triggers.Left - Microsoft.Xna.Framework.Input.GamePad.GetState(index).Triggers.Right;
		}
		#endregion

		#region BlitzMax Digital functions
		public static int XDir()
		{
			return XDir(0);
		}


		public static int XDir(int port)
		{
			return XDir((Microsoft.Xna.Framework.PlayerIndex)port);
		}


		/// <summary>
		/// Math.Sign collapses the stick to -1, 0 or 1, so any reported deflection gives a full
		/// step.
		/// </summary>
		public static int XDir(Microsoft.Xna.Framework.PlayerIndex index)
		{
			return Math.Sign(Microsoft.Xna.Framework.Input.GamePad.GetState(index).ThumbSticks.Left.X);
		}


		public static int YDir()
		{
			return YDir(0);
		}


		public static int YDir(int port)
		{
			return YDir((Microsoft.Xna.Framework.PlayerIndex)port);
		}


		/// <summary>
		/// Negated like Y, so up gives -1.
		/// </summary>
		public static int YDir(Microsoft.Xna.Framework.PlayerIndex index)
		{
			return -Math.Sign(Microsoft.Xna.Framework.Input.GamePad.GetState(index).ThumbSticks.Left.Y);
		}

		/// <summary>
		/// Must run once before Hit, Rumble, update or any Buttons overload; a second call throws
		/// ArgumentException because Dictionary.Add rejects the repeated keys.
		/// </summary>
		internal static void Init()
		{
			joyDataArray[0] = new JoyData(Microsoft.Xna.Framework.PlayerIndex.One);
			joyDataArray[1] = new JoyData(Microsoft.Xna.Framework.PlayerIndex.Two);
			joyDataArray[2] = new JoyData(Microsoft.Xna.Framework.PlayerIndex.Three);
			joyDataArray[3] = new JoyData(Microsoft.Xna.Framework.PlayerIndex.Four);

			// These numbers are the cases in Down(int, PlayerIndex), and number minus one is the
			// ButtonHit slot, so all three must change together.
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.A, 1);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.B, 2);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.X, 3);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.Y, 4);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.LeftShoulder, 5);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.RightShoulder, 6);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.Back, 7);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.Start, 8);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.LeftStick, 9);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.RightStick, 10);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.DPadUp, 11);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.DPadRight, 12);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.DPadDown, 13);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.DPadLeft, 14);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.LeftTrigger, 15);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.RightTrigger, 16);
			buttonConverter.Add((int)Microsoft.Xna.Framework.Input.Buttons.BigButton, 17);

			giPreviousMillisecs = BraroVia.MilliSecs();
		}

		public static int Type()
		{
			return Type(0);
		}


		public static int Type(int port)
		{
			return Type((Microsoft.Xna.Framework.PlayerIndex)port);
		}


		/// <summary>
		/// Returns 1 for a connected pad and 0 otherwise; no other type codes are produced.
		/// </summary>
		public static int Type(Microsoft.Xna.Framework.PlayerIndex index)
		{
			int iReturn = 0;
			if (Microsoft.Xna.Framework.Input.GamePad.GetState(index).IsConnected)
			{
				iReturn = 1;
			}
			return iReturn;
		}

		/// <summary>
		/// Polls all four slots, so the result is 0 to 4 whichever slots are used; pads in slots
		/// One and Three give 2.
		/// </summary>
		public static int Count()
		{
			int iReturn = 0;

			if (Microsoft.Xna.Framework.Input.GamePad.GetState(Microsoft.Xna.Framework.PlayerIndex.One).IsConnected)
			{
				iReturn++;
			}
			if (Microsoft.Xna.Framework.Input.GamePad.GetState(Microsoft.Xna.Framework.PlayerIndex.Two).IsConnected)
			{
				iReturn++;
			}
			if (Microsoft.Xna.Framework.Input.GamePad.GetState(Microsoft.Xna.Framework.PlayerIndex.Three).IsConnected)
			{
				iReturn++;
			}
			if (Microsoft.Xna.Framework.Input.GamePad.GetState(Microsoft.Xna.Framework.PlayerIndex.Four).IsConnected)
			{
				iReturn++;
			}
			return iReturn;
		}

		/// <summary>
		/// Converts the XNA flag to its number and defers to the int overload for player one.
		/// </summary>
		public static bool Down(Microsoft.Xna.Framework.Input.Buttons button)
		{
			return Down(buttonConverter[(int)button], Microsoft.Xna.Framework.PlayerIndex.One);

		}
		public static bool Down(Microsoft.Xna.Framework.Input.Buttons button, int port)
		{
			return Down(buttonConverter[(int)button], (Microsoft.Xna.Framework.PlayerIndex)port);
		}
		public static bool Down(Microsoft.Xna.Framework.Input.Buttons button, Microsoft.Xna.Framework.PlayerIndex index)
		{
			return Down(buttonConverter[(int)button], index);
		}

		public static bool Down(int button)
		{
			return Down(button, 0);
		}
		public static bool Down(int button, int port)
		{
			return Down(button, (Microsoft.Xna.Framework.PlayerIndex)port);
		}
		/// <summary>
		/// Reads the live pad state rather than the state cached by update, so the answer can
		/// change within a frame. Numbers outside 1..17 return false.
		/// </summary>
		public static bool Down(int button, Microsoft.Xna.Framework.PlayerIndex index)
		{
			switch (button)
			{
				case 1: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				case 2: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).Buttons.B == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				case 3: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).Buttons.X == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				case 4: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).Buttons.Y == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				case 5: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).Buttons.LeftShoulder == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				case 6: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).Buttons.RightShoulder == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				case 7: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).Buttons.Back == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				case 8: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).Buttons.Start == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				case 9: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).Buttons.LeftStick == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				case 10: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).Buttons.RightStick == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				case 11: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).DPad.Up == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				case 12: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).DPad.Right == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				case 13: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).DPad.Down == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				case 14: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).DPad.Left == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				// The triggers are analog; any nonzero pull counts as down.
				case 15: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).Triggers.Left != 0;
				case 16: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).Triggers.Right != 0;
				case 17: return Microsoft.Xna.Framework.Input.GamePad.GetState(index).Buttons.BigButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				default:
					return false;
			}

		}


		/// <summary>
		/// Needs Init for the lookup; a flag outside the map throws KeyNotFoundException.
		/// </summary>
		public static bool Hit(Microsoft.Xna.Framework.Input.Buttons button)
		{
			return Hit(buttonConverter[(int)button], Microsoft.Xna.Framework.PlayerIndex.One);
		}
		public static bool Hit(Microsoft.Xna.Framework.Input.Buttons button, int port)
		{
			return Hit(buttonConverter[(int)button], (Microsoft.Xna.Framework.PlayerIndex)port);
		}
		public static bool Hit(Microsoft.Xna.Framework.Input.Buttons button, Microsoft.Xna.Framework.PlayerIndex index)
		{
			return Hit(buttonConverter[(int)button], index);
		}


		public static bool Hit(int button)
		{
			return Hit(button, 0);
		}
		public static bool Hit(int button, int port)
		{
			return Hit(button, (Microsoft.Xna.Framework.PlayerIndex)port);
		}
		/// <summary>
		/// Returns the flag set by the last update, so a button reads as hit for exactly one update
		/// after it goes down, however often this is called. A button outside 1..17 or an index
		/// past Four throws IndexOutOfRangeException, and before Init the record is null.
		/// </summary>
		public static bool Hit(int button, Microsoft.Xna.Framework.PlayerIndex index)
		{
			return joyDataArray[(int)index].ButtonHit[button - 1];
		}


		public static int Hat(int port)
		{
			return Hat((Microsoft.Xna.Framework.PlayerIndex)port);
		}


		public static int Hat(Microsoft.Xna.Framework.PlayerIndex index)
		{
			return 0;
		}
		/// <summary>
		/// Left selects motor slot 0 and Right selects slot 1 inside RumbleStyle.
		/// </summary>
		public enum RumbleMotor
		{
			Left,
			Right
		}

		public static void Rumble(Joy.RumbleStyle rumbleStyle, int port)
		{
			Rumble(rumbleStyle, (Microsoft.Xna.Framework.PlayerIndex)port);
		}

		/// <summary>
		/// The style is held by reference, so later AddKey calls on it also change events that are
		/// already running.
		/// </summary>
		public static void Rumble(Joy.RumbleStyle rumbleStyle, Microsoft.Xna.Framework.PlayerIndex index)
		{
			joyDataArray[(int)index].Rumble(rumbleStyle);
		}

		/// <summary>
		/// Expected once per frame with the milliseconds since the previous call; that value
		/// advances every active rumble event. Before Init it throws NullReferenceException.
		/// </summary>
		internal static void update(int msLapsed)
		{
			foreach (var joyData in joyDataArray)
			{
				joyData.update(msLapsed);
			}
		}

		/// <summary>
		/// Next ring slot to overwrite; it is static, so all four players share one rotation.
		/// </summary>
		static int rumbleEventBufferIndex = 0;
		/// <summary>
		/// A reusable slot that pairs a style with a player and the time played so far; New
		/// restarts it instead of allocating.
		/// </summary>
		public class RumbleEvent
		{
			public TimeSpan elapsedTime = TimeSpan.Zero;
			bool active = false;
			Joy.RumbleStyle rumbleStyle;
			Microsoft.Xna.Framework.PlayerIndex playerIndex;

			public void New(Joy.RumbleStyle rumbleStyle, Microsoft.Xna.Framework.PlayerIndex playerIndex)
			{
				this.rumbleStyle = rumbleStyle;
				this.active = true;
				this.elapsedTime = TimeSpan.Zero;
				this.playerIndex = playerIndex;
			}
			public bool Active { get { return active; } set { active = value; } }

			public void UpdateTime(int elapsedMS)
			{
				elapsedTime += TimeSpan.FromMilliseconds(elapsedMS);

			}

			/// <summary>
			/// active reports whether the style's curve for that motor still has time left at
			/// elapsedTime.
			/// </summary>
			public float Rumble(Joy.RumbleMotor motor, out bool active)
			{
				return rumbleStyle.GetValue(motor, elapsedTime, out active);
			}

			public Microsoft.Xna.Framework.PlayerIndex Index { get { return playerIndex; } }
		}
		/// <summary>
		/// Holds two keyframe curves, one per motor, sampled by elapsed time with linear
		/// interpolation between neighbouring keys.
		/// </summary>
		public class RumbleStyle
		{
			struct motor
			{
				public System.Collections.Generic.List<KeyFrame> KeyFrames;
			}

			motor[] motors = new motor[2];

			/// <summary>
			/// A motor's list is created on first use, so a motor with no keys stays null and reads
			/// as inactive with value 0. Keys are appended in call order, and the lookup assumes
			/// they rise in time.
			/// </summary>
			public void AddKey(Joy.RumbleMotor motor, float value, TimeSpan time)
			{
				var index = motor == RumbleMotor.Left ? 0 : 1;
				if (motors[index].KeyFrames == null)
					motors[index].KeyFrames = new System.Collections.Generic.List<KeyFrame>();
				motors[index].KeyFrames.Add(new KeyFrame(value, time));

			}

			public float GetValue(Joy.RumbleMotor motor, TimeSpan time, out bool active)
			{
				int motorIdx = motor == RumbleMotor.Left ? 0 : 1;
				float retval;
				if (motors[motorIdx].KeyFrames != null)
				{
					bool found = false;
					int i;
					// Finds the first pair of neighbouring keys whose times enclose time. The ++i
					// still runs after found is set, so on exit i is the later key and i - 1 the
					// earlier one.
					for (i = 0; !found && i < (motors[motorIdx].KeyFrames.Count) - 1; ++i)
					{
						if (time >= motors[motorIdx].KeyFrames[i].time && time <= (motors[motorIdx].KeyFrames[i + 1].time))
						{
							found = true;
						}
					}

					// With keys 0 ms→0.0 and 200 ms→1.0 and time 50 ms, i ends at 1 and
					// timeInterval is 50/200 = 0.25, so Lerp gives 0.25.
					if (found)
					{
						var start = motors[motorIdx].KeyFrames[i - 1].value;
						var end = motors[motorIdx].KeyFrames[i].value;
						var segmentStart = motors[motorIdx].KeyFrames[i - 1].time.TotalMilliseconds;
						var totalTime = motors[motorIdx].KeyFrames[i].time.TotalMilliseconds - segmentStart;
						var timeInterval = time.TotalMilliseconds - segmentStart;
						timeInterval /= totalTime;
						retval = Microsoft.Xna.Framework.MathHelper.Lerp(start, end, (float)timeInterval);
						active = true;
					}
					else
					{
						// Reached with fewer than two keys or when time lies outside the keyed
						// span. Up to the last key's time the first key's value is held; after it
						// the motor is inactive and gives 0. With keys at 100 ms and 300 ms, time
						// 400 gives 0 and inactive.
						active = time <= motors[motorIdx].KeyFrames[motors[motorIdx].KeyFrames.Count - 1].time;
						retval = active ? motors[motorIdx].KeyFrames[0].value : 0;
					}
				}
				else
				{
					retval = 0;
					active = false;
				}
				return retval;


			}
		}
		/// <summary>
		/// Per-player poll state: the current and previous pad states and the one-frame hit flags.
		/// </summary>
		private class JoyData
		{
			public Microsoft.Xna.Framework.PlayerIndex index;
			public Microsoft.Xna.Framework.Input.GamePadState currentState;
			public Microsoft.Xna.Framework.Input.GamePadState previousState;
			/// <summary>
			/// Static, so one buffer of ten events serves every player, and each event carries its
			/// own PlayerIndex.
			/// </summary>
			private static RumbleEvent[] rumbleEventBuffer = new RumbleEvent[maxRumbleEvents];
			public bool[] ButtonHit;

			public JoyData(Microsoft.Xna.Framework.PlayerIndex index)
			{
				this.index = index;
				currentState = Microsoft.Xna.Framework.Input.GamePad.GetState(index);
				this.previousState = currentState;
				ButtonHit = new bool[kiJoyPadButtonCount];
				// Because the buffer is static, each construction refills all ten slots with fresh
				// inactive events.
				for (int i = 0; i < maxRumbleEvents; ++i)
				{
					rumbleEventBuffer[i] = new RumbleEvent();
				}

			}
			public void update(int msLapsed)
			{
				// Moving current into previous before polling lets the loop below see an
				// up-to-down change between consecutive updates.
				previousState = currentState;
				currentState = Microsoft.Xna.Framework.Input.GamePad.GetState(index);
				// While the pad is disconnected, the hit flags and the vibration are left
				// untouched.
				if (currentState.IsConnected)
				{
					foreach (var button in buttonConverter)
					{
						var buttonEvent = (Microsoft.Xna.Framework.Input.Buttons)button.Key;
						var isDown = currentState.IsButtonDown(buttonEvent);
						var wasUp = previousState.IsButtonUp(buttonEvent);
						// A button counts as hit only when it is down now and was up at the last
						// poll, so holding it gives true for one update and false after that.
						if (isDown &&
							wasUp)
						{
							ButtonHit[button.Value - 1] = true;
						}
						else
						{
							ButtonHit[button.Value - 1] = false;
						}
					}

					float leftValue = 0;
					float rightValue = 0;
					int leftCount = 0;
					int rightCount = 0;

					// Only this player's events are advanced. The strengths are averaged, not
					// summed: two events giving 0.8 and 0.4 to the left motor yield 0.6.
					for (int i = 0; i < maxRumbleEvents; ++i)
					{
						var rumbleEvent = rumbleEventBuffer[i];
						if (rumbleEvent.Active && (this.index == rumbleEvent.Index))
						{
							rumbleEvent.UpdateTime(msLapsed);
							bool LeftActive;
							bool RightActive;
							leftValue += rumbleEvent.Rumble(RumbleMotor.Left, out LeftActive);
							if (LeftActive) leftCount++;
							rightValue += rumbleEvent.Rumble(RumbleMotor.Right, out RightActive);
							if (RightActive) rightCount++;

							// An event frees itself once neither motor curve has time left; the
							// ring can still overwrite its slot sooner.
							if (!LeftActive && !RightActive)
							{
								rumbleEvent.Active = false;
							}
						}
					}
					if (leftCount > 0)
						leftValue /= leftCount;
					if (rightCount > 0)
						rightValue /= rightCount;
					// Sent on every update while the pad is connected, so with no active events
					// both motors are set to 0.
					Microsoft.Xna.Framework.Input.GamePad.SetVibration(index, leftValue, rightValue);
				}


			}



			/// <summary>
			/// Writes the event into the current ring slot and advances the shared index, wrapping
			/// from 10 back to 0.
			/// </summary>
			public void Rumble(Joy.RumbleStyle rumbleStyle)
			{
				rumbleEventBuffer[rumbleEventBufferIndex++].New(rumbleStyle, index);
				if (rumbleEventBufferIndex == maxRumbleEvents)
					rumbleEventBufferIndex = 0;
			}
		}

		static int giPreviousMillisecs = 0;
		#endregion

	}
}
