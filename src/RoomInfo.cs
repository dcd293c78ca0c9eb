/*
 * Maps a world X/Z position inside a rectangle to a pixel of two lookup textures and reads the
 * pixel's alpha. Each frame, Update samples the player's position and turns undergroundMap alpha
 * into groundType and weidenInfoMap alpha into weide. getWeide does the weide lookup for any given
 * position. Awake has to run first, because it sets the bounds and ranges that both lookups divide
 * by.
 */
using UnityEngine;

public class RoomInfo : MonoBehaviour
	{
		public enum GROUNDTYPE {
			NONE = 0,
			CARPET_MEDIUM,	//16
			CARPET_WOOD,	//32
			CARPET_THIN,	//48
			CONCRETE,		//64
			DIRT,			//80
			FOLIAGE,		//96
			GRASS,			//112
			GRAVEL,			//128
			MUD,			//144
			TILE,			//160
			WATER,			//176
			WOOD,			//192
			WOOD_HOLLOW,	//208
			WOOD_OUTSIDE,	//224
			WATER_DEEP,
		}

		public Texture2D undergroundMap;
		public Texture2D weidenInfoMap;
		public float xMin;
		public float xMax;
		public float zMin;
		public float zMax;
		public  GROUNDTYPE groundType = GROUNDTYPE.NONE;
		public GameGlobals.Weide weide = GameGlobals.Weide.NONE;

		public float MAP_X_LEFT;
		public float MAP_X_RIGHT;
		public float MAP_Z_TOP;
		public float MAP_Z_BOTTOM;
		public float XRANGE;
		public float ZRANGE;

		/// <summary>
		/// groundType is reset here, so a value set in the inspector does not survive. XRANGE
		/// becomes xMax - xMin and ZRANGE becomes zMax - zMin; for example, xMin -10 and xMax 30
		/// give an XRANGE of 40.
		/// </summary>
		void	Awake() {
			groundType = GROUNDTYPE.NONE;
			MAP_X_LEFT = xMin;
			MAP_X_RIGHT = xMax;
			MAP_Z_TOP = zMin;
			MAP_Z_BOTTOM = zMax;
			XRANGE = -MAP_X_LEFT + MAP_X_RIGHT;
			ZRANGE = (MAP_Z_BOTTOM + -MAP_Z_TOP);
		}

		public GameGlobals.Weide getWeide(Vector3 pos) {
			int width = weidenInfoMap.width;
			int heigth = weidenInfoMap.height;

			float xPos = -MAP_X_LEFT + pos.x;

			// xPos2 equals xMax - pos.x, so columns count from the right edge. Example: with xMin
			// -10, xMax 30 and pos.x 20, xPos2 is 10, and a 256-wide map gives x = 10/40*256 = 64.
			float xPos2 = XRANGE - xPos;
			// zPos2 works out to pos.z - zMin. The row is then read as heigth - 1 - y, which flips Z.
			float zPos2 =  ZRANGE + (-MAP_Z_BOTTOM + pos.z);

			int x = (int)( (xPos2 / XRANGE) * width);
			int y = (int)( (zPos2 / ZRANGE) * heigth);

			// Positions outside the rectangle are clamped to the edge pixels.
			if (x >= width) x = width - 1;
			if (x < 0) x = 0;
			
			if (y >= heigth) y = heigth - 1;
			if (y < 0) y = 0;
			
			// Alpha is scaled by 256 and truncated to an integer. Only the exact results 4, 8, 12
			// and 16 map to a weide; every other value returns NONE.
			int value = (int)(weidenInfoMap.GetPixel(x, heigth - 1 - y).a * 256);
			if (value == 4) {
				return GameGlobals.Weide.WEIDE1;
			} else if (value == 8) {
				return GameGlobals.Weide.WEIDE2;
			}else if (value == 12) {
				return GameGlobals.Weide.WEIDE3;
			}else if (value == 16) {
				return GameGlobals.Weide.WEIDE4;
			} else {
				return GameGlobals.Weide.NONE;
			}
		}

		void	Update () {
			int width = undergroundMap.width;
			int heigth = undergroundMap.height;

			float xPos = -MAP_X_LEFT + GameGlobals.player.transform.position.x;

			float xPos2 = XRANGE - xPos;
			float zPos2 =  ZRANGE + (-MAP_Z_BOTTOM + GameGlobals.player.transform.position.z);

			int x = (int)( (xPos2 / XRANGE) * width);
			int y = (int)( (zPos2 / ZRANGE) * heigth);
			
			if (x >= width) x = width - 1;
			if (x < 0) x = 0;
			
			if (y >= heigth) y = heigth - 1;
			if (y < 0) y = 0;
			
			int value = (int)(undergroundMap.GetPixel(x, heigth - 1 - y).a * 256);
			// Dividing by 16 gives the ground index; for example, a scaled alpha of 70 gives 4,
			// which is CONCRETE. An index of 0 returns early, so both groundType and weide keep
			// their previous values for that frame.
			value /= 16;
			if (value == 0) {
				return;
			}
			switch(value) {
			case 1 :
				groundType = GROUNDTYPE.CARPET_MEDIUM;
				break;
			case 2 :
				groundType = GROUNDTYPE.CARPET_WOOD;
				break;
			case 3 :
				groundType = GROUNDTYPE.CARPET_THIN;
				break;
			case 4 :
				groundType = GROUNDTYPE.CONCRETE;
				break;
			case 5 :
				groundType = GROUNDTYPE.DIRT;
				break;
			case 6 :
				groundType = GROUNDTYPE.FOLIAGE;
				break;
			case 7 :
				groundType = GROUNDTYPE.GRASS;
				break;
			case 8 :
				groundType = GROUNDTYPE.GRAVEL;
				break;
			case 9 :
				groundType = GROUNDTYPE.MUD;
				break;
			case 10 :
				groundType = GROUNDTYPE.TILE;
				break;
			case 11 :
				groundType = GROUNDTYPE.WATER;
				break;
			case 12 :
				groundType = GROUNDTYPE.WOOD;
				break;
			case 13 :
				groundType = GROUNDTYPE.WOOD_HOLLOW;
				break;
			case 14 :
				groundType = GROUNDTYPE.WOOD_OUTSIDE;
				break;
			case 15 :
				groundType = GROUNDTYPE.WATER_DEEP;
				break;
			}

			// This read reuses x, y and heigth computed from undergroundMap, so weidenInfoMap
			// needs the same dimensions for it to agree with getWeide.
			value = (int)(weidenInfoMap.GetPixel(x, heigth - 1 - y).a * 256);
			if (value == 4) {
				weide = GameGlobals.Weide.WEIDE1;
			} else if (value == 8) {
				weide = GameGlobals.Weide.WEIDE2;
			}else if (value == 12) {
				weide = GameGlobals.Weide.WEIDE3;
			}else if (value == 16) {
				weide = GameGlobals.Weide.WEIDE4;
			} else {
				weide = GameGlobals.Weide.NONE;
			}

		}
	}
