/*
 * Each class derives from GameCentre and adds public fields for one game's screen. The type of
 * Result differs per game: Text, GameObject or Transform. Four classes add no members at all.
 */
using UnityEngine;
using UnityEngine.UI;

// The twelve games: GameUtil.GameCentre holds what they share; each adds the members UIManager
// reads on it.
namespace TC1
{
	public class Game : GameUtil.GameCentre
	{
		public Text Result;
		public Text infoTextMsg;
		public GameObject insuffBalanceBox, insuffBalanceBoxR;
		public GameObject betSlotInfoUI, betSlotInfoRUI;
		public GameObject totalPlayInfoUI, totalPlayInfoRUI;
		public Sprite redImg, greenImg, redSelectedImg, greenSelectedImg, wonImg;
	}
}

namespace DC1
{
	public class GameDC : GameUtil.GameCentre
	{
		public Text Result;
		public GameObject insuffBalanceBox, insuffBalanceBoxR;
		public GameObject betSlotInfoUI, betSlotInfoRUI;
		public GameObject totalPlayInfoUI, totalPlayInfoRUI;
		public Sprite redImg, greenImg, redSelectedImg, greenSelectedImg, wonImg;
	}
}

namespace STW1
{
	public class GameSpin : GameUtil.GameCentre
	{
		public Text Result;
	}
}

namespace STW2
{
	public class GameSpin : GameUtil.GameCentre
	{
		/// <summary>
		/// Result is a GameObject here, unlike the Text in STW1's class of the same name, so code
		/// that reaches it must know which namespace's GameSpin it holds.
		/// </summary>
		public GameObject Result;
	}
}

namespace DCI1
{
	public class GameDCI : GameUtil.GameCentre
	{
	}
}

namespace AB1
{
	public class GameDC_AB : GameUtil.GameCentre
	{
	}
}

namespace JJ1
{
	public class GameJoker : GameUtil.GameCentre
	{
		public Transform Result;
	}
}

namespace SC1
{
	public class GameJoker16C : GameUtil.GameCentre
	{
		public Transform Result;
	}
}

namespace FC1
{
	public class Game52C : GameUtil.GameCentre
	{
		public Transform Result;
	}
}

namespace RT1
{
	public class GameR : GameUtil.GameCentre
	{
		public Text Result;
		public GameObject betChipPrefab;
		public Transform buttonContainer, leftButtonContainer, midButtonContainer, rightButtonContainer;
		public GameObject winMarker;
		public bool startG;

		/// <summary>
		/// Passes the split text unchanged to UpdateStatusMsg, so it shows wherever the status
		/// message is shown.
		/// </summary>
		public void SplitIndicatorTxtUpdate (string split)
		{
			UpdateStatusMsg (split);
		}
	}
}

namespace ABC1
{
	public class GameAB : GameUtil.GameCentre
	{
	}
}

namespace TFC1
{
	public class GameTFC : GameUtil.GameCentre
	{
	}
}
