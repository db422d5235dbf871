using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A line of the game-over panel showing one extra reward (coach or fame bonus, medals, winning
/// streak coins) or a level-up. Rewards given together are shown one after another, each for
/// ShowTime seconds, and the row hides when none is left.
/// </summary>
public class ExtraRow : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Amount;
    public UILabel Title;
    public float ShowTime = 1.5f;

    private class Entry
    {
        public int amount;
        public ExtraType type;
        public string title;
    }

    private readonly Queue<Entry> entries = new Queue<Entry>();
    private Coroutine showing;

    /// <summary>
    /// Queues a reward; without a title the row is titled by the reward's kind.
    /// </summary>
    public void Show(int amount, ExtraType type, string title = null)
    {
        entries.Enqueue(new Entry { amount = amount, type = type, title = title });
        if (showing == null)
        {
            gameObject.SetActive(true);
            showing = StartCoroutine(ShowEntries());
        }
    }

    /// <summary>
    /// Shows the player's new level in the row and waits until the row has shown it. awayLevel,
    /// the opponent's level, is not shown.
    /// </summary>
    public IEnumerator ShowLevelUp(int newLevel, int awayLevel)
    {
        AudioManager.instance.levelUpgradeSound();
        Show(newLevel, ExtraType.level);
        while (showing != null)
        {
            yield return null;
        }
    }

    private IEnumerator ShowEntries()
    {
        while (entries.Count > 0)
        {
            Draw(entries.Dequeue());
            yield return new WaitForSeconds(ShowTime);
        }

        showing = null;
        gameObject.SetActive(false);
    }

    private void Draw(Entry entry)
    {
        switch (entry.type)
        {
            case ExtraType.coin:
                Icon.gameObject.SetActive(true);
                Icon.spriteName = "Icon_Money_white";
                Amount.text = "+" + entry.amount;
                Title.text = entry.title ?? Localization.Get("COIN");
                break;
            case ExtraType.medal:
                Icon.gameObject.SetActive(true);
                Icon.spriteName = "icon_Medal";
                Amount.text = "+" + entry.amount;
                Title.text = entry.title ?? Localization.Get("MEDAL");
                break;
            case ExtraType.level:
                Icon.gameObject.SetActive(false);
                Amount.text = entry.amount.ToString();
                Title.text = entry.title ?? Localization.Get("LevelUp");
                break;
        }
    }

    /// <summary>
    /// Leaving the panel drops what was still waiting, so the next game over starts empty.
    /// </summary>
    void OnDisable()
    {
        entries.Clear();
        showing = null;
    }
}
