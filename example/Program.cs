using System;
using UnityEngine;

/// <summary>
/// The start: loads Level 1, presses start, wipes the picture with the mouse while printing the top
/// bar, then skips the trivia step and prints what the end-of-level dialog shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        LevelScene.Install();
        Application.LoadLevel((int)Enums.SceneName.Level1);
        var level = LevelScene.Current;
        level.StartButton.gameObject.SendMessage("OnClick");

        string shown = null;
        LevelScene.Drag(() => level.Dialog.gameObject.activeSelf, () =>
        {
            var topBar = string.Format("Time {0}  Wiped {1}  Coins {2}", level.TopBar.TimeLeftLabel.text,
                level.TopBar.PrecentageLabel.text ?? "0%", level.TopBar.CoinsLabel.text);
            if (topBar != shown)
            {
                Console.WriteLine(topBar);
                shown = topBar;
            }
        });

        if (level.Dialog.ModalTriviaContainer.activeSelf)
        {
            Console.WriteLine("Trivia step shown; pressing skip.");
            level.SkipButton.gameObject.SendMessage("OnClick");
        }
        Console.WriteLine(level.Dialog.LevelInfoText.text);
        Console.WriteLine(level.Dialog.CoinsLabel.text);
    }
}
