/*
 * Builds the game data once, when Host is constructed. Items are read from items.tsv into ItemData
 * objects, three locked FairyData entries are created, and named sprites and audio clips are made.
 * Scenes hands these same lists and arrays to the managers each time it builds GameScene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 에셋: 아이템(data/items.tsv)과 정령 데이터, 빈 자리표시 스프라이트와 효과음.
/// 한 번 만들어져 씬을 불러와도 그대로 남는다.
/// </summary>
public class Assets
{
    public readonly List<ItemData> items = new List<ItemData>();
    public readonly FairyData[] fairies = new FairyData[3];
    public readonly Sprite[] fairySprites;      // Frigg, Nanna, Njord, 잠김
    public readonly Sprite[] fairyOverSprites;  // Frigg, Nanna, Njord
    public readonly AudioClip[] sfxClips;       // AudioManager.Sfx 순서

    public Assets()
    {
        // The file is looked up next to the running executable, not in the working directory.
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "items.tsv"));
        foreach (string line in lines)
        {
            if (line.StartsWith("#")) continue;
            string[] f = line.Split('\t');
            ItemData item = ScriptableObject.CreateInstance<ItemData>();
            // The id is the item's position in the list, so ids run 0, 1, 2… in file order;
            // skipped '#' lines use no id.
            item.ItemID = items.Count;
            item.name = item.ItemName = f[0];
            // The columns are name, grade, fairy type, price and description; Enum.Parse and
            // int.Parse throw on a value they cannot read.
            item.ItemGrade = Enum.Parse<ItemGrades>(f[1]);
            item.FairyType = Enum.Parse<FairyTypes>(f[2]);
            item.ItemPrice = int.Parse(f[3]);
            item.ItemDescription = f[4];
            item.ItemSprite = Sprite(f[0]);
            items.Add(item);
        }

        for (int i = 0; i < 3; i++)
        {
            fairies[i] = ScriptableObject.CreateInstance<FairyData>();
            // The loop index becomes the enum value, so fairies[0..2] are Frigg, Nanna and Njord,
            // in FairyTypes order.
            fairies[i].FairyType = (FairyTypes)i;
            fairies[i].name = fairies[i].FairyType.ToString();
            fairies[i].Locked = true;
        }

        fairySprites = new[] { Sprite("Frigg"), Sprite("Nanna"), Sprite("Njord"), Sprite("Locked") };
        fairyOverSprites = new[] { Sprite("FriggOver"), Sprite("NannaOver"), Sprite("NjordOver") };

        string[] sfx = Enum.GetNames(typeof(AudioManager.Sfx));
        sfxClips = new AudioClip[sfx.Length];
        // There is one clip per Sfx name, in declaration order, so AudioManager's
        // sfxClips[(int)sfx] gets the clip named after that value.
        for (int i = 0; i < sfx.Length; i++) sfxClips[i] = new AudioClip { name = sfx[i] };
    }

    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }
}
