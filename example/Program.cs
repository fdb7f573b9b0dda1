using UnityEngine;
public static class Program
{
	public static void Main(string[] args)
	{
		Host.RegisterScene("Logo", Managers.Build);
		Host.LoadScene("Logo");
		for (int i = 0; i < 10; i++) Host.Step();
		System.Console.WriteLine("exceptions: " + Host.Exceptions.Count + " state " + CoreManager.Instance.CurrentState);
		WaitManager.Instance.Wait(0.5f, c => Debug.Log("waited " + Time.time));
		Host.Run(1);
	}
}
