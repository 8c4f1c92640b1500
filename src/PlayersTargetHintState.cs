/*
 * Carries one hint's text as an Education-kind target state, answering the message window with
 * that text and otherwise neutral values.
 */
using System;

/// <summary>
/// Текущее состояние подсказки обучения. 
/// </summary>
[System.Serializable]
public class PlayersTargetHintState : PlayersTargetState
{
    /// <summary>
    /// Текст подсказки
    /// </summary>
    public string messageText;
    public PlayersTargetHintState(string _itemId) : base (_itemId)
    {
        // Marks the state as Education so it is not treated as a regular player target.
        kind = PlayersTargetState.TargetKind.Education;

    }
    public override string DescriptionTxt() { return string.Empty;}
    public override int PlayersLvl() { return 0; }
    public override string CompleteTxt() { return string.Empty; }
    /// <summary>
    /// Both validations return false, so the state never completes or activates through target
    /// checks on its own.
    /// </summary>
    public override bool ValidateDone() { return false; }
    public override bool ValidateActivate() { return false; }
    public override int ProfitValue() { return 0; }
    public override string ActivateTxt() { return messageText; }
    public override string OkButtonText() { return "Продолжить"; }
    /// <summary>
    /// Returns the same text for every message type; the profit flag is ignored.
    /// </summary>
    public override string GetMessageByType(MessageType _messageType, bool _withProfitTex = false) 
    {
        return messageText;
    }

}
