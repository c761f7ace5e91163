/*
 * Static keyboard entry points for the engine, plus a reflection helper that lists an enum's
 * members. Enable stores a flag in gmKeyInputEnabled.
 */
namespace GarveNo
{
	using System;
    using Microsoft.Xna.Framework.Input;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	public class Key
	{
		// Tell me about all keydown events?
		private static bool gmKeyInputEnabled = true;

		public static void Init()
		{
		}

		/// <summary>
		/// An enum's public static fields are exactly its members, so each field's value is
		/// returned boxed as Enum. A type whose base type is not Enum throws.
		/// </summary>
		internal static Enum[] GetEnumValues(Type enumType)
		{
			if (enumType.BaseType == typeof(Enum))
			{
				System.Reflection.FieldInfo[] fields = enumType.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
				Enum[] enumValues = new Enum[fields.Length];
				for (int i = 0; i < enumValues.Length; i++)
				{
					enumValues[i] = (Enum)fields[i].GetValue(null);
				}
				return enumValues;
			}
			else
			{
				throw new Exception("Given type is not an Enum type");
			}
		}

		internal static void update()
		{
		}

		public static bool Hit(int scanCode)
		{
			return false;
		}

		public static bool Hit(Keys key)
		{
			return false;
		}

		public static bool Release(Keys key)
		{
			return false;
		}

		public static bool Down(int scanCode)
		{
			return false;
		}

		public static bool Down(Keys key)
		{
			return false;
		}

		public static void Flush()
		{
		}

        public static void Enable(bool flag)
        {
            gmKeyInputEnabled = flag;
        }
	}
}
