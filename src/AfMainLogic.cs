/*
 * On Start, points at the Data/Tables folder above the application data path, adds a pet skill
 * table loader and runs its load as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfMainLogic : MonoBehaviour
{
	string			_tablePath						= string.Empty;
	AfPetSkillTableLoader		_petSkillTable;		//	펫 스킬 테이블 로더

	public UILabel _text;
	void Start()
	{
		_tablePath = Application.dataPath + "/../Data/Tables/";

		_petSkillTable						= gameObject.AddComponent<AfPetSkillTableLoader>();

		StartCoroutine(LoadSkillTable());

	}
	//	펫 스킬 테이블을 로딩한다.
	private IEnumerator LoadSkillTable()
	{
		_text.text	= "---------- Start Load: PetSkill Table ----------";
		// This coroutine finishes only after the loader's own coroutine completes.
		yield return StartCoroutine(_petSkillTable.StartLoadTable(UploadType.Client, ServerType.DevServer, _tablePath));
	}
	
}
