/*
 * Holds one leaderboard row's image and text references for other code to fill in.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardUserEntry : MonoBehaviour
{
    public Image background;
    public Image rankIcon;
    public Image avatar;

    public Text rankIndex;
    public Text username;
    public Text userscore;
}
