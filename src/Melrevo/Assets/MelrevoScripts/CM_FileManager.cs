using UnityEngine;
using System.IO;
using System.Collections.Generic;


/// <summary>
/// Classe per la gestione della lettura e della scrittura su file di oggetti custum.
/// </summary>
public class CM_FileManager
{
	/// <summary>
	/// I path disponibili.
	/// </summary>
	public enum FileId
	{
		FILEID_NONE = -1,
		FILEID_TRAIL = 0,
		FILEID_TUTORIAL_TRAIL
	}
	/*************
	 * CLASSE KEYVALUEPAIR.
	 *************/
	/// <summary>
	/// Classe coppia chiave --> valore.
	/// </summary>
	public class KeyValuePair
	{
		public string m_strKey;
		public float m_fValue;  
	}
	#region membri privati
		/// <summary>
		/// Il mapping dei nomi dei file.
		/// </summary>
		private Dictionary<FileId, string> m_filenameMap;
		
		/// <summary>
		/// Il separatore (Per indicare nei files, il separatore, ho fatto in questo modo perche' non si puo' su Unity 3.5,
		/// mettere uno statico di classe in una classe. E' un workaround.
		/// </summary>
		private string m_strSeparator = "#";
	
		static CM_FileManager m_rSingleton = null;
	#endregion
	#region costruttore
		/// <summary>
		/// costruttore privato.
		/// </summary>
		private CM_FileManager()
		{
			m_filenameMap = new Dictionary<FileId, string>();
			m_filenameMap.Add(FileId.FILEID_TRAIL, "trail_savedata.bin");
			m_filenameMap.Add(FileId.FILEID_TUTORIAL_TRAIL, "tutorial_trail_savedata.bin");	
		}
	#endregion		

	#region interfaccia
		/// <summary>
		/// Scrive su file una coppia chiave valore.
		/// </summary>
		/// <param name="eFileID"></param>
		/// <param name="strKey"></param>
		/// <param name="fValue"></param>
		/// <param name="bAppend"></param>
		public void WriteFile(FileId eFileID, string strKey, float fValue, bool bAppend)
		{
			//FEATURE: siccome per ogni scrittura apro il file e lo chiudo alla fine con il close,
			//ci sta che se fate check prima di close, non trova nulla.
			System.IO.StreamWriter rFileManager = new System.IO.StreamWriter(m_filenameMap[eFileID], bAppend);
			rFileManager.Write(strKey + m_strSeparator + fValue + "\n");
			rFileManager.Close();
		}
		
	
		public void WriteTutorialFile(float fXValue, float fYValue, float fZValue, bool bAppend)
		{
			System.IO.StreamWriter rFileManager = new System.IO.StreamWriter(m_filenameMap[FileId.FILEID_TUTORIAL_TRAIL], bAppend);
			rFileManager.Write("\t,\tnew Vector3(" + fXValue  + "f, "+ fYValue + "f, " + fZValue + "f)\n");
			rFileManager.Close();
		}
		
		/// <summary>
		/// Legge da file una coppia chiave valore.
		/// </summary>
		/// <returns>
		/// A <see cref="List<KeyValuePair>"/>
		/// </returns>
		/// <param name='eFileID'>
		/// E file i d.
		/// </param>
		public List<KeyValuePair> ReadFile(FileId eFileID)
		{
			List<KeyValuePair> kValuePairList = new List<KeyValuePair>();
			string strLine = "-";
			try 
			{
				StreamReader inputFileStream = new StreamReader(m_filenameMap[eFileID]);
				strLine = inputFileStream.ReadLine();
				while(strLine != null) 
				{
					string[] strData = strLine.Split(m_strSeparator.ToCharArray());
					KeyValuePair kValuePair = new KeyValuePair ();
					kValuePair.m_strKey = strData[0];
					kValuePair.m_fValue = float.Parse(strData[1]);
					kValuePairList.Add(kValuePair);
					strLine = inputFileStream.ReadLine();
				}
				inputFileStream.Close();
			}
		    catch (System.IO.FileNotFoundException e) 
			{
				if (Debug.isDebugBuild) 
				{
					Debug.LogError ("CM_FileManager.ReadFile: File "+ m_filenameMap[eFileID] + " non trovato! - " + e.StackTrace);
				}
			}
			
			return kValuePairList;	
		}
	#endregion
	#region singleton
		/// <summary>
		/// Ritorna il riferimento al singleton.
		/// </summary>
		/// <returns>
		/// A <see cref="CM_FileManager"/>
		/// </returns>
		public static CM_FileManager Instance()
		{
			if ( m_rSingleton == null ) 
			{	
				m_rSingleton = new CM_FileManager();
			}
			return m_rSingleton;
		}
		
	#endregion singleton

}
