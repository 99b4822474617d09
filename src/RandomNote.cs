/*
 * Shows one random note in the current language, drawing from the rare pool 35% of the time,
 * except that a player with no recorded gameplay always sees the first regular note.
 */
using UnityEngine;

public class RandomNote : MonoBehaviour 
{
	public RandomNoteData[] noteData;
    public RandomNoteData[] noteDataRare;

	void Start () 
	{
        RandomNoteData[] notePool = Random.value < 0.35f ? noteDataRare : noteData;
		// Random.Range with ints excludes the upper bound, so every index of the pool can be
		// chosen.
		var selectedNote = notePool[Random.Range(0, notePool.Length)];
        if (SettingsManager.Instance.GetGameplayCount() == 0) 
		{
			selectedNote = noteData[0];
		}

        string note = string.Empty;
		switch (SettingsManager.language)
		{
			case LanguageOption.English:
                note = selectedNote.noteEnglish;
				break;
			case LanguageOption.Thai:
				note = selectedNote.noteThai;
				break;
			case LanguageOption.Japanese:
				note = selectedNote.noteJapanese;
				break;
		}

    	GetComponent<UILabel>().text = note;
	}

	[System.Serializable]
	public class RandomNoteData
	{
        [Multiline]
        public string noteEnglish;
		[Multiline]
		public string noteThai;
		[Multiline]
		public string noteJapanese;
	}
}
