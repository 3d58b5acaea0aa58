// Stand-in for the SmartBeat crash reporting asset (namespace SmartBeat): the behaviour the game
// attaches at start; it records and sends nothing.
using UnityEngine;

namespace SmartBeat
{
	public class SmartBeatBehaviour : MonoBehaviour
	{
	}
}
