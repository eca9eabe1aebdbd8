using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class HudTests
{
	[Fact]
	public void Scratch()
	{
		string[] vLines = File.ReadAllLines("/tmp/hud/cmds.txt");
		string strPrefs = Path.Combine(Path.GetTempPath(), "fc_hud_scratch.prefs");
		File.Copy("/tmp/hud/prefs.tmpl", strPrefs, true);
		if(File.Exists("/tmp/hud/buy")) StoreBinding.MarkPurchasedForTest(CM_GameConfig.FullVersionProductId);
		using(PlayerSession s = new PlayerSession(false, strPrefs))
		{
			try {
			foreach(string l in vLines)
			{
				if(l == "?state")
				{
					CM_Level rLevel = GameObject.Find("Level").GetComponent<CM_Level>();
					StringBuilder sb = new StringBuilder("STATE level=" + (CM_Level.States)rLevel.CurrentState + " cam=" + (CM_CameraManager.States)rLevel.CameraManager.CurrentState + " " + rLevel.CameraManager.MainCamera.name + "@" + rLevel.CameraManager.MainCamera.transform.position + " ts=" + Time.timeScale + " pts=" + rLevel.PathManager.PointsCount + " act=" + rLevel.PathManager.ActualSmellAmount + " sel=" + rLevel.PathManager.SelectedSmellAmount + " pause=" + rLevel.Pause + " grades=");
					Camera tv = GameObject.Find("TVCamera") != null ? GameObject.Find("TVCamera").GetComponent<Camera>() : null;
					if(tv != null) sb.Append(" tvrot=" + tv.transform.rotation.x+","+tv.transform.rotation.y+","+tv.transform.rotation.z+","+tv.transform.rotation.w + " fov=" + tv.fieldOfView + " tvfwd=" + tv.transform.forward + " mouseVP=" + tv.WorldToViewportPoint(GameObject.Find("Mouse").transform.position) + " mouse=" + GameObject.Find("Mouse").transform.position + " ");
					for(CM_SmellPoint p = rLevel.PathManager.StartPoint; p != null; p = p.Next) sb.Append(p.SmellGrade + (p.IsConfirmed ? "" : "u") + ",");
					System.Console.WriteLine(sb.ToString());
				}
				else s.Run(l);
			}
			} finally {
			File.WriteAllText("/tmp/hud/out.txt", s.Output);
			}
		}
		StoreBinding.ClearPurchasesForTest();
	}
}
