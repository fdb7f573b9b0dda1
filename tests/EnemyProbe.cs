using UnityEngine;
using Xunit;
public class EnemyProbe
{
    [Fact]
    public void Probe()
    {
        Host.Reset(); PlayerPrefs.FilePath = null; PlayerPrefs.DeleteAll();
        Menu.Register(); Enemies.Register(); Host.LoadScene(Enemies.Scene);
        Host.Run(0.5f);
        MainCharacter.Instance.StartGodMode();
        MainCharacter.Instance.transform.position = new Vector3(3000, 40, 0);
        for (int i = 0; i < 400 && Host.Exceptions.Count == 0; i++) {
            Host.Step();
            foreach (GameObject go in Host.Objects) { var f = go.GetComponent<DragonFireBall>(); if (f && go.active) System.Console.WriteLine("PROBE " + i + " " + go.name + " " + go.transform.position + " free " + f.Free); }
        }
        System.Console.WriteLine("PROBE ex " + Host.Exceptions.Count);
    }
}
