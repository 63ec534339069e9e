/*
 * Shared home-scene constants; HomeSceneManager uses COUNTER as fade length in seconds and
 * TOTAL_TIME_EXTENSION as first-run carousel cooldown.
 */
using UnityEngine;

public class HomeConstants {

    public const int FEATURED_CARD_MAX_HALLIDAY = 9;

    public const float TOTAL_TIME_EXTENSION = 2.7f;
    public const double COUNTER = 0.5;

    public const int HOME_PAGE_SWIPE_FLIP = 1;
    public const int FIRST_PAGE = 1;

    public const float PAGE_TURNING_COOL_DOWN = 0.84f;

}
