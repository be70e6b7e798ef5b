/*
 * Asset listing one unlock rule per character, indexed by character position. The selection screen
 * reads only the count field matching each rule's kind.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterUnlockCondition : ScriptableObject {
    [System.Serializable]
    public class SingleCharacterUnlockCondition {
        public CharacterUnlockConditions unlockCondition;
        public int totalKillCount;
        public int totalKillInRoundCount;
        public int totalKanjiCount;
    }
    public List<SingleCharacterUnlockCondition> characterUnlockConditions;
}
