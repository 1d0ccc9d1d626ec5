/*
 * Plays a story cutscene around a stage and then changes scene. Start runs the base Start, caches
 * children and anchor positions under ShakeObject, then runs ScenarioStart as a coroutine.
 * ScenarioStart reads the last scenario, chapter and stage from PlayerPrefs and finds the matching
 * master stage row. It loads that row's before-stage or after-stage talk rows, depending on
 * gameEndFlag. It starts the BGM and runs the rows in order, dispatching on actionId to talk text,
 * background change, character movement or effects, then calls NextScene, which SkipButton can
 * also call. Characters are created the first time they move, and are then looked up by GameObject
 * name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScenarioMain : SceneBase
{
	/// <summary>
	/// Root that holds the text board, the character parent, the anchor points and the backgrounds;
	/// it also carries the ShakeObject component used by effect 2.
	/// </summary>
	[SerializeField] private GameObject ShakeObject;
	[SerializeField, Header("キャラクターID順にアタッチしてください")]
    private GameObject[] characterPrefab;
    [SerializeField, Space(8)]
    private AudioClip[] gunSound;
    [SerializeField, Space(8)]
    private AudioClip destructionSound;
    [SerializeField, Space(8)]
    private AudioClip bgm;
    private Text characterNameText;
    private GameObject scenarioText;
    /// <summary>
    /// Characters spawned so far, each named with its characterId, which is the key every Find
    /// uses.
    /// </summary>
    private List<GameObject> characterList = new List<GameObject>();
    /// <summary>
    /// These four positions are read from the anchor objects' local positions in InitData and are
    /// the reference points for all movement.
    /// </summary>
    private Vector2 leftInstPos;
    private Vector2 rightInstPos;
    private Transform characterParent;
    private Vector2 leftTalkingPos;
    private Vector2 rightTalkingPos;

	/// <summary>
	/// Set by the first NextScene call so that a skip tap and the end of the script cannot both
	/// start a scene change.
	/// </summary>
	private bool NextSceneFlag;
	public override void StartScene()
	{
    }

	private void Start()
	{
		// Base setup runs first, before the cached lookups and the scenario coroutine.
		base.Start();		
		InitData();
		StartCoroutine(ScenarioStart());
    }

    /// <summary>
    /// Each path must exist under ShakeObject; a missing child makes Find return null and the
    /// following GetComponent throws.
    /// </summary>
    private void InitData()
    {
		characterNameText = ShakeObject.transform.Find("TextBoard/NameText").GetComponent<Text>();
		scenarioText = ShakeObject.transform.Find("TextBoard/ScenarioText").gameObject;
		characterParent = ShakeObject.transform.Find("CharacterParent");
		leftInstPos = ShakeObject.transform.Find("LeftInstantiatePoint").GetComponent<RectTransform>().localPosition;
		rightInstPos = ShakeObject.transform.Find("RightInstantiatePoint").GetComponent<RectTransform>().localPosition;
		leftTalkingPos = ShakeObject.transform.Find("LeftTalkingPoint").GetComponent<RectTransform>().localPosition;
		rightTalkingPos = ShakeObject.transform.Find("RightTalkingPoint").GetComponent<RectTransform>().localPosition;
	}

    private IEnumerator ScenarioStart()
    {
		int scenarioId = PlayerPrefs.GetInt("LastScenarioNumber");
		int chapterId = PlayerPrefs.GetInt("LastChapterNumber");
		int stageId = PlayerPrefs.GetInt("LastStageNumber");
		// The talk lookups below read fields of this row, so a matching stage row must exist.
		var scenarioInfo = commonObjectFind.mstData.mstStage.Find(data => data.scenarioId == scenarioId && data.chapterId == chapterId && data.stageId == stageId);
		List<MstScenario> scenarioData;
		// When gameEndFlag is true the after-stage talk plays and NextScene goes to MenuCommon;
		// when false the before-stage talk plays and NextScene goes to Game.
		if (commonObjectFind.GetComponent<CommonParameters>().gameEndFlag)
        {
			scenarioData = commonObjectFind.mstData.mstScenario.FindAll(data => data.talkingId == scenarioInfo.afterTalkingId);			

			//チャプター最終面ならば、次のチャプターの情報を登録しておく。
			if (stageId == 10 && chapterId < 8 && 
				commonObjectFind.commonParameters.userStage.Find(data => data.scenarioId == scenarioId && data.chapterId == (chapterId + 1) && data.stageId == 1) == null)
			{
				PlayerPrefs.SetInt("LastChapterNumber", chapterId + 1);
				PlayerPrefs.SetInt("LastStageNumber", 1);
			}
		}
        else
        {
			scenarioData = commonObjectFind.mstData.mstScenario.FindAll(data => data.talkingId == scenarioInfo.beforeTalkingId);			
		}

		if (scenarioData == null)
		{
			Debug.LogError("シナリオがありません!");
		}

		Debug.Log("シナリオを開始します");

		//最初にBGMを再生しておく
		commonObjectFind.bgmManager.GetComponent<BgmManager>().PlayBgm(bgm);
		Debug.Log("BGMを再生しました");

		foreach (var scenario in scenarioData)
		{
			// Each action reads fixed positions of this comma list, so a row with too few fields
			// throws IndexOutOfRangeException.
			var detail = scenario.detail.Split(',');
			switch (scenario.actionId)
			{
				case 1: //キャラ会話
					// Waits for a tap before the next row runs.
					yield return StartCoroutine(ShowTalkingText(scenario.characterId, scenario.text, detail[0], detail[1], detail[2]));
				break;
				case 2:	//背景変更
					ChangeBackgroundImage(detail[0], detail[1]);
				break;
				case 3: //キャラ移動
					// Not yielded, so the next row runs while the character is still sliding; a
					// talk row can start mid-move.
					StartCoroutine(CharacterMove(scenario.characterId, detail));
				break;
				case 4: //各エフェクト
					// Yielded, but only the blackout and wait effects take any time.
					yield return StartCoroutine(ActivateEffect(detail));
				break;
            }

			// Leaves one frame between rows.
			yield return null;
		}

        Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!終わりました。ステージを開始します。");
        // Short 0.3 s pause before leaving the scene.
        yield return new WaitForSeconds(0.3f);

        NextScene();
    }

    //今回のキャラ会話を表示
    private IEnumerator ShowTalkingText(string characterId, string text, string face, string sweatFlag, string textSizeKind)
    {
        // Ids 001 to 009 set a name and change that character's face; 100 clears the name; 101,
        // 205 and 209 show "？？？"; 102 shows a fixed name; any other id leaves the previous name.
        switch (characterId)
		{
                case "001":
					ChangeCharacterFace("ジャックス", characterId, face, sweatFlag);                    
                break;
                case "002":
					ChangeCharacterFace("ペトロ", characterId, face, sweatFlag);
                break;
                case "003":
					ChangeCharacterFace("フレッド", characterId, face, sweatFlag);
                break;
                case "004":
					ChangeCharacterFace("キャベル", characterId, face, sweatFlag);
                break;
                case "005":
					ChangeCharacterFace("シルト", characterId, face, sweatFlag);
                break;
                case "006":
					ChangeCharacterFace("バーコフ", characterId, face, sweatFlag);
                break;
                case "007":
					ChangeCharacterFace("幹部", characterId, face, sweatFlag);
                break;
                case "008":
					ChangeCharacterFace("リーダー", characterId, face, sweatFlag);
                break;
                case "009":
					ChangeCharacterFace("クゥ", characterId, face, sweatFlag);
				break;
                case "100":	//さっきの会話につづく(現在回想にしか使われていない)
					characterNameText.text = string.Empty;
				break;
                case "101":	//地の文
                case "205":
                case "209":
                    characterNameText.text = "？？？";
				break;
                case "102":	//地の文
                    characterNameText.text = "おじさん";
				break;
        }

		// Text size kind "2" gives 151, "3" gives 80, "4" gives 110, and anything else gives 118.
		if (textSizeKind == "2")
		{
			scenarioText.GetComponent<Text>().fontSize = 151;
		}
		else if(textSizeKind == "3")
		{
			scenarioText.GetComponent<Text>().fontSize = 80;
		}
		else if (textSizeKind == "4")
		{
			scenarioText.GetComponent<Text>().fontSize = 110;
		}
		else
		{
			scenarioText.GetComponent<Text>().fontSize = 118;
		}			
		// The text goes through the HyphenationJpn component rather than straight into the Text.
		scenarioText.GetComponent<HyphenationJpn>().GetText(text);
		scenarioText.SetActive(true);

		//話しているキャラ以外は色を暗くする
		//一番手前に表示する
		Transform mainChara = null;
		// Every character is dimmed to half gray across three nested images, the body, its first
		// child and that child's first child, so each prefab needs that hierarchy.
		for (int i=0; i<characterParent.childCount; i++)
		{
			var child = characterParent.GetChild(i);

			Debug.Log("charaFind-> "+ child.name);

			child.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
			child.GetChild(0).GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
			child.GetChild(0).GetChild(0).GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);

			// Speakers 205 and 209 highlight characters 005 and 009 while their name label stays
			// "？？？".
			if (characterId == child.name) { mainChara = child; }

			if(characterId == "205" && child.name == "005") { mainChara = child; }

			if (characterId == "209" && child.name == "009") { mainChara = child; }
		}
		if (mainChara != null)
		{
			//話しているキャラを最前面にもってくる
			mainChara.SetSiblingIndex(characterParent.childCount - 1);
			mainChara.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			mainChara.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			mainChara.GetChild(0).GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		}
		// Polled every frame; a primary button press anywhere on screen advances, not only a press
		// on the board.
		yield return new WaitUntil(() => TextBoardTap());
	}

    //表情を変更する
    private void ChangeCharacterFace(string characterName, string characterId, string face, string sweatFlag)
    {		

		characterNameText.text = characterName;

		// The character must already exist from an earlier move row; otherwise Find returns null
		// and the next line throws.
		GameObject character = characterList.Find(data => data.name == characterId);

		character.GetComponentInChildren<CharacterHead>().ChangeFace(face, sweatFlag);
    }

    //テキストボード画面をタッチしたら、trueを返す
    private bool TextBoardTap()
    {
        return Input.GetMouseButtonDown(0);
    }

    //背景画像を変更
    private void ChangeBackgroundImage(string stageId, string timezone)
    {
		//Resourcesにある背景画像を呼び出して変更する
		string url = "Background/background" + stageId + "_" + timezone;
		// The same sprite goes into all three background images; for example stageId "3" and
		// timezone "2" load "Background/background3_2".
		ShakeObject.transform.Find("BackgroundParent/BackgroundImage").GetComponent<Image>().sprite = Resources.Load(url, typeof(Sprite)) as Sprite;
		ShakeObject.transform.Find("BackgroundParent/BackgroundImage1").GetComponent<Image>().sprite = Resources.Load(url, typeof(Sprite)) as Sprite;
		ShakeObject.transform.Find("BackgroundParent/BackgroundImage2").GetComponent<Image>().sprite = Resources.Load(url, typeof(Sprite)) as Sprite;

		Debug.Log("背景画像を切り替えました");
	}

    //キャラクターを移動させる
    private IEnumerator CharacterMove(string characterId, string[] detail)
    {
		GameObject character = characterList.Find(data => data.name == characterId);

        if (character == null)
        {
			//まだ未登場なら、インスタンスを生成しリストに加える
			character = Instantiate(characterPrefab[int.Parse(characterId) - 1]);
			character.transform.SetParent(characterParent);
			// A new character starts at the left instantiate point; SetLerpPos may still choose
			// another start position.
			character.GetComponent<RectTransform>().localPosition = leftInstPos;
			character.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
			character.name = characterId;
			characterList.Add(character);
			Debug.Log("キャラを作成しました");

        }
		ShakeObject.transform.Find("TextBoard/NameText").gameObject.SetActive(true);

		//指定された動きをさせる
		RectTransform charaTransform = character.GetComponent<RectTransform>();
		Vector2 startPos;
		Vector2 endPos;
		// detail[0] is the move kind and detail[1] is the goal.
		SetLerpPos(detail[0], detail[1], charaTransform.localPosition, out startPos, out endPos);
		float timer = 0f;
		// Timer grows at twice the frame time, so a move lasts about 0.5 s; the last Lerp ends
		// with t below 1, so the line after the loop snaps to endPos.
		while(timer < 1)
        {
			charaTransform.localPosition = Vector2.Lerp(startPos, endPos, timer);
			timer += Time.deltaTime * 2f;
			yield return null;
        }
		charaTransform.localPosition = endPos;
	}

    //始点と終点を計算で導き出す
    private void SetLerpPos(string moveKind, string goalKind, Vector2 nowPos, out Vector2 startPos, out Vector2 endPos)
    {
		// Defaults: start where the character is and end at the left instantiate point, so an
		// unmatched kind sends it there. Moving kind "1" with an unknown goal starts and ends at
		// leftInstPos and does not move.
		startPos = nowPos;
		endPos = leftInstPos;

        // Kind "1" enters from the bottom-left and ends at an offset from the left talking point;
        // goals 2xx start from the right instantiate point instead. Example: "1","103" ends at
        // leftTalkingPos.x + 294.
        if (moveKind == "1")
        {
			//左下に登場
			startPos = leftInstPos;
			//画面奥
			if (goalKind == "101")
			{
				endPos = leftTalkingPos;
			}
			//▼カメラが左
			else if (goalKind == "102")
			{
				endPos.x = leftTalkingPos.x - 135;
				endPos.y = leftTalkingPos.y;
			}
			//▲カメラが右
			else if (goalKind == "103")
			{
				endPos.x = leftTalkingPos.x + 294;
				endPos.y = leftTalkingPos.y;
			}
			//▼カメラが右
			else if (goalKind == "104")
			{
				endPos.x = leftTalkingPos.x + 120;
				endPos.y = leftTalkingPos.y;
			}
			//▲カメラが左
			else if (goalKind == "105")
			{
				endPos.x = leftTalkingPos.x - 65;
				endPos.y = leftTalkingPos.y;
			}
			//▲画面左
			else if (goalKind == "106")
			{
				endPos.x = leftTalkingPos.x - 291;
				endPos.y = leftTalkingPos.y;
			}
			//右下に登場
			else if (goalKind == "201")
			{
				startPos = rightInstPos;
				endPos = rightTalkingPos;
			}
			//▼カメラが左
			else if (goalKind == "202")
			{
				startPos = rightInstPos;
				endPos.x = rightTalkingPos.x + 105;
				endPos.y = rightTalkingPos.y;
			}
			//▲カメラが右
			else if (goalKind == "203")
			{
				startPos = rightInstPos;
				endPos.x = rightTalkingPos.x - 50;
				endPos.y = rightTalkingPos.y;
			}
			//▲カメラが左
			else if (goalKind == "204")
			{
				startPos = rightInstPos;
				endPos.x = rightTalkingPos.x + 200;
				endPos.y = rightTalkingPos.y;
			}
			//▲カメラから手前へ
			else if (goalKind == "301")
			{
				// x of 0 is the horizontal center of the character parent's local space.
				endPos.x = 0;
				endPos.y = leftTalkingPos.y;
			}
		}
		else if(moveKind == "2")
        {
            // Kind "2" moves from the current position back to the left ("1") or right ("2")
            // instantiate point.
            switch (goalKind)
            {
                case "1":
                    endPos = leftInstPos;
                break;
                case "2":
                    endPos = rightInstPos;
                break;
            }
        }
		else if(moveKind == "3")
        {
			//▼右へ
			if (goalKind == "101")
            {
				endPos.x = leftTalkingPos.x + 120;
				endPos.y = leftTalkingPos.y;
            }
			//▼左へ
			else if (goalKind == "102")
			{
				endPos.x = leftTalkingPos.x - 95;
				endPos.y = leftTalkingPos.y;
			}
		}
	}

	/// <summary>
	/// 各演出
	/// 引数は(効果番号、各パラメータカンマ"1,2,3..." 3つまでを想定)
	/// </summary>
	/// <param name="detail"></param>
	private IEnumerator ActivateEffect(string[] detail)
    {
        // detail[0] selects the effect and later fields are its parameters; unknown codes do
        // nothing and finish at once.
        switch (detail[0])
        {
			case "1":
				//銃声
				commonObjectFind.seManager.GetComponent<SeManager>().PlaySe(gunSound[int.Parse(detail[1]) - 1]);
			break;
			case "2":
				//カメラシェイク(1にシェイク時間)
				ShakeObject.GetComponent<ShakeObject>().StartShake(float.Parse(detail[1]));
			break;
			case "3":
				//ガレキ再生
				commonObjectFind.seManager.GetComponent<SeManager>().PlaySe(destructionSound);
			break;
			case "4":
				//暗転(1に速度、2に暗転時間)
				yield return StartCoroutine(Blackout(float.Parse(detail[1]), float.Parse(detail[2])));
			break;
			case "5":
				//演出待機(1に待機時間)
				yield return new WaitForSeconds(float.Parse(detail[1]));
			break;
        }
    }

	/// <summary>
	/// 画面を暗転する
	/// </summary>
	/// <param name="fadeSpeed">フェードする時間</param>
	/// <param name="blackTime">暗転状態を継続する時間</param>
	private IEnumerator Blackout(float fadeSpeed, float blackTime)
	{
        // Moves the overlay into view before fading it.
        commonObjectFind.sceneChangeBlackout.transform.localPosition = CommonDefine.SCENE_CHANGE_BLACKOUT_DISP_POS;
        var image = commonObjectFind.sceneChangeBlackout.GetComponent<Image>();
		float time = 0f;
		float alpha = 0f;
        // Alpha is time divided by fadeSpeed; with fadeSpeed 0.5, alpha is 0.5 after 0.25 s. With
        // fadeSpeed 0 or less neither loop runs and the color is left unchanged.
        while (time < fadeSpeed)
        {			
			time += Time.deltaTime;
			alpha = Mathf.Lerp(0, 1, time / fadeSpeed);
			image.color = new Color(0, 0, 0, alpha);
			yield return null;
        }
		// The text is cleared while the screen is black, so the old line is gone when the fade out
		// starts.
		scenarioText.GetComponent<HyphenationJpn>().GetText(string.Empty);
		characterNameText.text = string.Empty;

		yield return new WaitForSeconds(blackTime);

		time = 0f;
		while (time < fadeSpeed)
		{
			time += Time.deltaTime;
			alpha = Mathf.Lerp(1, 0, time / fadeSpeed);
			image.color = new Color(0, 0, 0, alpha);
			yield return null;
		}
		// The overlay stays in place but fully transparent, and it stops catching UI raycasts.
		image.raycastTarget = false;
	}

    public void NextScene()
    {
		if(NextSceneFlag){ return; }
		NextSceneFlag = true;
		
		// The overlay catches raycasts during the transition, so UI under it gets no clicks.
		commonObjectFind.sceneChangeBlackout.GetComponent<Image>().raycastTarget = true;
		if (commonObjectFind.GetComponent<CommonParameters>().gameEndFlag) {
			commonObjectFind.sceneChangeManager.StartSceneChange(CommonDefine.SCENE_NAME.MenuCommon);
		}
		else {
			commonObjectFind.sceneChangeManager.StartSceneChange(CommonDefine.SCENE_NAME.Game);
		}
		

    }
}
