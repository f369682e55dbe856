using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using CnControls;
using CoverShooter;

/// <summary>
/// The start: plays the engine's part for one job, given as the first argument (taxi, ambulance,
/// police, truck or firefighter). It loads the main menu, presses Play, presses StartWorking in the
/// city, then drives the player's car to each point the job shows, and prints what the game shows.
/// </summary>
public static class Program
{
    const float FrameTime = 0.02f;

    public static void Main(string[] args)
    {
        Scenes.job = args.Length > 0 ? Enum.Parse<Mission>(args[0], true) : Mission.taxi;
        Scenes.Register();
        EngineHost.Launch("MainMenu");
        EngineHost.Run(10, FrameTime);
        Console.WriteLine("Main menu: Play");
        Object.FindObjectOfType<MainMenu>().OnBtnPlay();
        EngineHost.Run(2, FrameTime);

        MissionManager missionManager = Object.FindObjectOfType<MissionManager>();
        Console.WriteLine("City: " + missionManager.moneyText.text + "; StartWorking, job " + Scenes.job);
        CnInputManager.Press("StartWorking");
        EngineHost.Run(1, FrameTime);
        Transform car = GameController.Instance.player.transform.root;
        for (int step = 0; step < 5 && !missionManager.missionCompletedGui.activeSelf && !missionManager.missionFailedGui.activeSelf; step++)
        {
            MissionPoint point = Object.FindObjectOfType<MissionPoint>();
            if (point)
            {
                Console.WriteLine("Point shown: " + point.name + " at " + point.transform.position + "; driving there");
                car.position = point.transform.position;
            }
            else if (Scenes.job == Mission.police)
            {
                Console.WriteLine("No point shown: shooting the suspect");
                missionManager.GetComponent<MissionPolice>().currentMission.passenger.GetComponent<CharacterHealth>().Health = 0;
            }
            else
            {
                Console.WriteLine("No point shown: nothing happens");
                break;
            }
            EngineHost.Run(3, FrameTime);
        }
        if (missionManager.missionCompletedGui.activeSelf)
            Console.WriteLine("Mission completed: " + missionManager.rewardText.text);
        if (missionManager.missionFailedGui.activeSelf)
            Console.WriteLine("Mission failed");
        Console.WriteLine(missionManager.moneyText.text);
        Console.WriteLine("Stars: " + Object.FindObjectOfType<Offence>().stars.Count(star => star.activeSelf));
        Application.Quit();
    }
}
