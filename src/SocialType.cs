/*
 * Names the two kinds of social feature: achievements and leaderboards.
 */
using UnityEngine;

public enum SocialType
{
    Achievement,
    Leaderboard
}
