/*
 * Shared game types: UI and power-up enums, a struct that captures and reapplies a robot's
 * material colors, small math and comparison helpers, and per-power-up counters and countdown
 * timers. PlayerColorsAndStates reads colors from child materials when constructed and writes them
 * back through SetColors. PowerUpInfo and PowerUpTimers both map integer keys 0 to 4 onto damage,
 * speed, gatling gun, invincibility and unnoticeability, in the same order as PowerUpId. Each
 * Timer gains 25 seconds per activation and counts down by frame time in Update.
 */
using UnityEngine;

namespace GameUtil
{
	public enum UI_State
	{
		MAIN_MENU,
		ESCAPE,
		SETTINGS,
		GAME_OVER,
		VICTORY,
		SHOP,
		BUYING_MONEY,
		PLAYING,
	}

	/// <summary>
	/// The declaration order gives DAMAGE through HIDDEN the values 0 to 4, the same slots that the
	/// integer keys of PowerUpInfo and PowerUpTimers select.
	/// </summary>
	internal enum PowerUpId
    {
        DAMAGE,
        SPEED,
        GATLING,
        INVINCIBLE,
        HIDDEN
    }

    internal enum StoreItemBought
    {
        HEARTS,
        INVICIBILITY,
        HIDDEN,
        GATLING_GUN,
        SPEED,
        DAMAGE
    }

    public enum DamageType {
        GENERIC,
        FIRE,
        ICE,
        ELECTRICITY,
        PLASMA,
    }

    public enum Faction {
        PLAYER,
        ENEMY,
    }

	/// <summary>
	/// Holds a robot's colors plus the trail palette indices and expression states; Color.clear
	/// marks a color not yet captured, so the first matching material found wins.
	/// </summary>
	public struct PlayerColorsAndStates
	{
		public Color base_color, highlight, rod, left_eye, right_eye, mouth_color, backdrop;
        public int trail_start_color, trail_end_color, mouth_state, left_eye_state, right_eye_state;

		void GetExpressionColor(Material m, GameObject obj)
		{
			switch(obj.name)
			{
				case "Left Eye":
					if(left_eye == Color.clear)
						left_eye = m.color;
					break;
				case "Right Eye":
					if(right_eye == Color.clear)
						right_eye = m.color;
					break;
				case "Mouth":
					if(mouth_color == Color.clear)
						mouth_color = m.color;
					break;
			}
		}

		void GetColor(Material m, GameObject obj)
		{
			// Strips the " (Instance)" suffix Unity adds to instantiated materials, so "Robot Body
			// (Instance)" matches "Robot Body".
			switch (m.name.Substring(0, m.name.Length - (" (Instance)").Length))
			{
				case "Robot Body":
					if(base_color == Color.clear)
						base_color = m.color;
					break;
				case "Boundary":
					if(highlight == Color.clear)
						highlight = m.color;
					break;
				case "Rod":
					if(rod == Color.clear)
						rod = m.color;
					break;
				case "Pixel Off":
					if(backdrop == Color.clear)
						backdrop = m.color;
					break;
				// Expression pixels share one material name, so the part's object name decides
				// whether it is an eye or the mouth.
				case "Pixel On":
					GetExpressionColor(m, obj);
					break;
			}
		}

		void SetExpressionColor(Material m, GameObject obj)
		{
			switch(obj.name)
			{
				case "Left Eye":
					m.color = left_eye;
					break;
				case "Right Eye":
					m.color = right_eye;
					break;
				case "Mouth":
					m.color = mouth_color;
					break;
			}
		}

		void SetColor(Material m, GameObject obj)
		{
			switch (m.name.Substring(0, m.name.Length - (" (Instance)").Length))
			{
				case "Robot Body":
					m.color = base_color;
					break;
				case "Boundary":
					m.color = highlight;
					break;
				case "Rod":
					m.color = rod;
					break;
				case "Pixel Off":
					m.color = backdrop;
					break;
				case "Pixel On":
					SetExpressionColor(m, obj);
					break;
			}
		}

		public void SetColors(GameObject player_object)
		{
			foreach (Transform player_part in player_object.transform){
				Renderer part_renderer = player_part.GetComponent<Renderer>();

				// Leg objects carry their renderer on their first child rather than on themselves.
				if(player_part.name == "Left Leg" || player_part.name == "Right Leg")
					part_renderer = player_part.GetChild(0).GetComponent<Renderer>();

				if(part_renderer != null)
					foreach (var material in part_renderer.materials)
                    	SetColor(material, player_part.gameObject);
			}
		}

		public PlayerColorsAndStates(GameObject player_object)
		{
			Transform transform = player_object.transform;

			base_color = Color.clear;
			highlight = Color.clear;
			rod = Color.clear;
			left_eye = Color.clear;
			right_eye = Color.clear;
			mouth_color = Color.clear;
			backdrop = Color.clear;
			// Both ends default to trail palette index 1; UI_BulletTrail's Reset methods read
			// these values to index trail_colors.
			trail_start_color = 1;
			trail_end_color = 1;

			mouth_state = 0;
            left_eye_state = 0; // Normal
            right_eye_state = 0; // Normal

			// Only direct children are scanned here, without the leg redirect that SetColors uses,
			// so materials on leg children are not read.
			foreach (Transform child in transform)
			{
				Renderer renderer = child.GetComponent<Renderer>();
				if(renderer != null)
				{
					foreach (var material in renderer.materials)
						GetColor(material, child.gameObject);
				}
			}
		}
	}

	internal class Functions
	{
		/// <summary>
		/// Returns the direction from b to a in degrees, in the range -180 to 180; for a = (0, 1)
		/// and b = (0, 0), Atan2(1, 0) gives 90.
		/// </summary>
		public static float AngleBetweenTwoPoints(Vector2 a, Vector2 b)
    	{
			return Mathf.Atan2((a.y - b.y), (a.x - b.x)) * Mathf.Rad2Deg;
		}

		public static bool IsSameResolution(Resolution a, Resolution b){
			return (a.width == b.width && a.height == b.height);
		}

		/// <summary>
		/// Compares against the runtime name of an instanced material, which carries the "
		/// (Instance)" suffix.
		/// </summary>
		public static bool IsMaterial(Material m, string str){
			return (m.name == str + " (Instance)");
		}
	}

	internal struct PowerUpInfo
    {
        int damage, speed, gatling_gun, invincibility, unnoticeability;

        public int this[int key]
        {
            get
            {
                return GetValue(key);
            }
            set
            {
                SetValue(key, value);
            }
        }

        private int GetValue(int key)
        {
            // Keys wrap modulo 5, so 7 reads speed; a negative key such as -1 gives a remainder of
            // -1, falls to the default and returns damage, while SetValue ignores it.
            switch (key % 5)
            {
                case 0:
                    return damage;

                case 1:
                    return speed;

                case 2:
                    return gatling_gun;

                case 3:
                    return invincibility;

                case 4:
                    return unnoticeability;

                default:
                    return damage;
            }
        }

        private void SetValue(int key, int value)
        {
            switch (key % 5)
            {
                case 0:
                    damage = value;
                    break;

                case 1:
                    speed = value;
                    break;

                case 2:
                    gatling_gun = value;
                    break;

                case 3:
                    invincibility = value;
                    break;

                case 4:
                    unnoticeability = value;
                    break;
            }
        }

        public PowerUpInfo(int d = 0, int s = 0, int g = 0, int i = 0, int u = 0)
        {
            damage = d;
            speed = s;
            gatling_gun = g;
            invincibility = i;
            unnoticeability = u;
        }
    }

	/// <summary>
	/// Holds one Timer per power-up; damage_active and speed_active count how many stacked
	/// 25-second activations of damage and speed are still in effect.
	/// </summary>
	internal struct PowerUpTimers
    {
        Timer damage, speed, gatling_gun, invincibility, unnoticeability;

		public int damage_active, speed_active;

		public float GetTimer(PowerUpId key)
		{
			switch(key)
			{
				case PowerUpId.DAMAGE:
					return damage.time;

				case PowerUpId.SPEED:
                    return speed.time;

                case PowerUpId.GATLING:
                    return gatling_gun.time;

                case PowerUpId.INVINCIBLE:
                    return invincibility.time;

                case PowerUpId.HIDDEN:
                    return unnoticeability.time;

				default:
					return 0.0f;
			}
		}

        /// <summary>
        /// Reading with an int key reports whether that slot's timer is running; assigning true
        /// adds 25 seconds and activates it, and assigning false does nothing.
        /// </summary>
        public bool this[int key]
        {
            get
            {
                return IsActive(key);
            }
            set
            {
                SetTimer(key, value);
            }
        }
		
		public float this[PowerUpId key]
		{
			get
			{
				return GetTimer(key);
			}
		}

        /// <summary>
        /// Each call counts every running timer down by Time.deltaTime, so it is meant to run once
        /// per frame; only damage and speed also update their stacked counts.
        /// </summary>
        public void Update()
        {
            damage.Update(ref damage_active);
            speed.Update(ref speed_active);
            gatling_gun.Update();
            invincibility.Update();
            unnoticeability.Update();
        }

        private bool IsActive(int key)
        {
            switch (key % 5)
            {
                case 0:
                    return damage.active;

                case 1:
                    return speed.active;

                case 2:
                    return gatling_gun.active;

                case 3:
                    return invincibility.active;

                case 4:
                    return unnoticeability.active;

                default:
                    return false;
            }
        }

        void SetTimer(int key, bool value)
        {
            if (value == false)
                return;

            switch (key % 5)
            {
                case 0:
                    damage.SetTimer(value, ref damage_active);
                    break;

                case 1:
                    speed.SetTimer(value, ref speed_active);
                    break;

                case 2:
                    gatling_gun.SetTimer(value);
                    break;

                case 3:
                    invincibility.SetTimer(value);
                    break;

                case 4:
                    unnoticeability.SetTimer(value);
                    break;
            }
        }

        public PowerUpTimers(float d = 0.0f, float s = 0.0f, float g = 0.0f, float i = 0.0f, float u = 0.0f)
        {
            damage = new Timer(d);
            speed = new Timer(s);
            gatling_gun = new Timer(g);
            invincibility = new Timer(i);
            unnoticeability = new Timer(u);

			damage_active = 0;
			speed_active = 0;
        }
    }

	/// <summary>
	/// Countdown that is only consumed while active; activation adds 25 to whatever time remains,
	/// so repeated activations stack.
	/// </summary>
	struct Timer
    {
        public float time;
        public bool active;

        public Timer(float v)
        {
            time = v;
            active = false;
        }

        public void Update()
        {
            if (active)
            {
                // Once the time goes negative the timer turns off and is set to deltaTime, so the
                // subtraction below leaves exactly 0, ready for the next activation.
                if (time < 0)
                {
                    active = false;
                    time = Time.deltaTime;
                }
                time -= Time.deltaTime;
            }
        }

        public void Update(ref int active_count)
        {
            // Drops one stacked activation each time the remaining time falls below the previous
            // stack's share: with a count of 2 and time 50, the count becomes 1 once time is under
            // 25, and 0 once it goes below 0, in the same call that deactivates the timer.
            if (active == true && time < 25 * (active_count - 1))
                active_count--;
            Update();
        }

        /// <summary>
        /// Activation increments the count that Update(ref int) later decrements.
        /// </summary>
        public void SetTimer(bool should_activate, ref int active_count)
        {
            if (should_activate)
            {
                active = true;
                time += 25;
                active_count++;
            }
        }

        public void SetTimer(bool should_activate)
        {
            if (should_activate)
            {
                active = true;
                time += 25;
            }
        }
    }
}
