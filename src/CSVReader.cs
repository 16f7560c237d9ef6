/*
 * Loads a semicolon-separated text asset into a key-to-sentence dictionary and serves lookups
 * through a static accessor. Awake stores the instance and creates the dictionary, and Start fills
 * it, so GetSentence works only after that Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSVReader : MonoBehaviour
{
    public TextAsset CSVFile;

    private Dictionary<string, string> Datas;

    private static      CSVReader SingletonInstance = null;

    void Awake()
    {
        SingletonInstance = this;

        Datas = new Dictionary<string, string>();
    }

    void Start()
    {
        LoadCSV();
    }

    public static string GetSentence(string Key)
    {
        return SingletonInstance.Datas[Key];
    }

    public void LoadCSV()
    {
        Datas.Clear();

        string[]    LineSeparators = { "\r\n", "\n" };

        // Splits on both CRLF and LF. Blank lines, a trailing newline among them, are skipped.
        string[]    LinesFromText = CSVFile.text.Split(LineSeparators, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < LinesFromText.Length; i++)
        {
            string[]    Fields = LinesFromText[i].Split(';');

            // Only the first two fields are kept: "k;a;b" stores k with a, a line without ';'
            // stores its key with an empty value, and a repeated key makes Add throw.
            Datas.Add(Fields[0], Fields.Length > 1 ? Fields[1] : string.Empty );
        }
    }
}
