// Stand-in for NGUI's UIButton, written for this project (not NGUI's source): the code only names the type.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
