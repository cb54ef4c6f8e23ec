/*
 * Adds mission keys to ChallengeInfo's keys, hiding its Type with "tp".
 */
using System;
using June.Challenges.Schema;

namespace June.BraleLia.Schema
{
    public class Mission : ChallengeInfo
    {
        public new const string Type = "tp";
        public const string StreakBrokenMessage = "sb";
    }
}
