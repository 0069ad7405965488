/*
 * A save test screen with a local and a cloud copy of a MyObject score record. Open loads the
 * local data, then enables the cloud buttons and loads cloud data only when signed in. Scores
 * change in memory through the add buttons and are written into the object only when the matching
 * save runs. Local data goes through BF_Save under one key; cloud data goes through BF_Platform as
 * JSON.
 */
using UnityEngine;


namespace BaseFrame
{
	public class MyObject
	{
		public string str;
		public int score;

		/// <summary>
		/// Defaults used whenever no saved record exists.
		/// </summary>
		public MyObject()
		{
			str = "myData";
			score = 0;
		}

	}

	/// <summary>
	/// 클라우드 데이타 저장 테스트
	/// </summary>
	public class PlatformExample_SaveData : IBaseUi
	{
		private int localScore;
		private int cloudScore;
		private MyObject myLocalObject;
		private MyObject myCloudObject;
		/// <summary>
		/// The single key for the local record; ClearLocalData deletes this same key.
		/// </summary>
		private const string KEY_LOCAL_DATA = "KEY_LOCAL_DATA";

		void Awake()
		{
			InitInternalButton();
			InitInternalLabel();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}


		// 뒤로가기 버튼 리스너 등록
		public void Open()
		{
			// 뒤로가기 버튼 리스너 등록
			UiNavigation.Instance.RegisterBackEvent(BtnBack);
			this.gameObject.SetActive(true);

			LoadLocalData();

			bool bLogin = BF_Platform.Instance.IsLogin();
			this.Buttons["Button_SaveCloud"].interactable = bLogin;
			this.Buttons["Button_LoadCloud"].interactable = bLogin;

			if(bLogin)
			{
				LoadCloudData();
			}

			SetInfo("Open");
		}

		private void SetInfo(string _info)
		{
			BF_App.DebugLog(_info);
			this.Labels["Text_Status"].text = _info;
		}


		//'뒤로가기' 버튼 리스너
		public void BtnBack()
		{
			BF_App.DebugLog("BtnBack");

			// 뒤로가기 버튼 리스너 해제
			UiNavigation.Instance.UnregisterBackEvent(BtnBack);

			this.gameObject.SetActive(false);
		}

		public void BtnAddLocalScore(int _add)
		{
			localScore += _add;
			SetLocalScoreInfo(localScore);
		}

		private void SetLocalScoreInfo(int _score)
		{
			// Sets the field as well as the label, so loading a record also updates the in-memory
			// score.
			localScore = _score;
			this.Labels["Text_LocalScoreInfo"].text = string.Format("Local score: {0}", _score);
		}

		public void SaveLocalData()
		{

			// Requires myLocalObject, which LoadLocalData assigns during Open.
			myLocalObject.score = localScore;

			// This JSON string is only shown in the status text; the object itself is what is
			// handed to BF_Save.
			string jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(myLocalObject);


			BF_Save.SaveStringLocalData(KEY_LOCAL_DATA, myLocalObject);
			SetInfo("SaveLocalData : " + jsonData);
		}

		public void LoadLocalData()
		{
			string loadData = BF_Save.LoadStringLocalData(KEY_LOCAL_DATA);

			// An empty result means no stored record, so defaults are created and shown as score
			// 0.
			if(loadData.Equals(string.Empty))
			{
				SetInfo("LoadLocalData : null");
				myLocalObject = new MyObject();
				SetLocalScoreInfo(myLocalObject.score);
			}
			else
			{
				myLocalObject = Newtonsoft.Json.JsonConvert.DeserializeObject<MyObject>(loadData);

				Debug.Log("[LoadLocalData] loadData: " + loadData + " score: " + myLocalObject.score);
				SetLocalScoreInfo(myLocalObject.score);
				SetInfo("LoadLocalData : " + loadData);
			}

		}

		public void ClearLocalData()
		{
			BF_PlayerPrefs.DeleteKey(KEY_LOCAL_DATA);
			// Reloads after deleting, so the screen falls back to a default object with score 0.
			LoadLocalData();
		}

		public void BtnAddCloudScore(int _add)
		{
			cloudScore += _add;
			SetCloudScoreInfo(cloudScore);
		}

		private void SetCloudScoreInfo(int _score)
		{
			cloudScore = _score;
			this.Labels["Text_CloudScoreInfo"].text = string.Format("Cloud score: {0}", _score);
		}

		public void SaveCloudData()
		{
			// myCloudObject is assigned only in DidLoadedCloudData, so a cloud load must have
			// completed before saving.
			myCloudObject.score = cloudScore;
			string jsonData = JsonUtility.ToJson(myCloudObject);
			BF_Platform.Instance.SaveCloudData(jsonData);
			SetInfo("SaveCloudData :" + jsonData);
		}

		public void LoadCloudData()
		{
			BF_Platform.Instance.LoadCloudData(DidLoadedCloudData);
		}

		private void DidLoadedCloudData(string _loadedData)
		{
			if(string.IsNullOrEmpty(_loadedData))
			{
				// With no cloud data, a default object is created, but the label and cloudScore
				// keep their current values.
				myCloudObject = new MyObject();
				return;
			}
			else
			{
				myCloudObject = JsonUtility.FromJson<MyObject>(_loadedData);
				SetCloudScoreInfo(myCloudObject.score);
				SetInfo("LoadCloudData :" + _loadedData);
			}
		}
	}

}
