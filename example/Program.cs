// The start: plays Unity's part. It opens the loading scene, runs frames until the game scene is
// up, then takes one command a line from standard input (see Host.Command). An optional argument
// names the file that keeps the saved settings.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            PlayerPrefs.Open(args[0]);
        }
        Scenes.Register();
        SceneManager.builders["loading"]();
        do
        {
            Host.Run(1);
            Host.Print();
        }
        while (GameManager.Instance == null);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                Host.Command(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("  error: " + e.GetBaseException().Message);
            }
            Host.Print();
        }
        PlayerPrefs.Save();
    }
}
