/*
 * Keeps two label strings that start empty, a hide flag and two vertical positions that start at
 * -9999.
 */
using UnityEngine;

public class Banner : MonoBehaviour
{
    private string tapPointsLabel = string.Empty;
    private string earnedLabel = string.Empty;
    private bool hideBanner = false;
    private int bannerY = -9999;
    private int minY = -9999;
}
