using System;
using UnityEngine;

/// <summary>
/// dotnet run --project host [--prefs FILE] [--test-mode]
/// 표준 입력에서 명령을 한 줄씩 읽는다. 입력이 끝나면 게임을 종료한다.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = "PlayerPrefs.txt";
        bool testMode = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
            else if (args[i] == "--test-mode") testMode = true;
        }

        Host host = new Host(prefs, testMode);
        string line;
        while (!host.Quitted && (line = Console.ReadLine()) != null)
        {
            try
            {
                host.Run(line);
            }
            catch (Exception e)
            {
                // 엔진처럼 오류를 알리고 게임은 계속된다.
                Console.WriteLine("[error] " + (e.InnerException ?? e).Message);
            }
        }
        if (!host.Quitted) Application.Quit();
    }
}
