/*
 * Serializable opponent data read by AIPlayer.setAIProfile.
 */
using System;

[Serializable]
public class AIProfile
{
    public string Name;
    public string Avatar;
    public float TokensBalance;
}
