/*
 * Identifies each sound effect SoundManager can play or stop.
 */
using UnityEngine;

public enum Sound
{
    ButtonClick,
    CoinCollect,
    PowerAttack,
    SelectCharacter,
    Teleport,
    RoundComplete

};
