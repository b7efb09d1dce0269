/*
 * Writes a string to one fixed file under the persistent data path using BinaryFormatter. The
 * Unity callbacks here have empty bodies.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class Test : MonoBehaviour
{
    void Start()
    {

    }

    void SaveGameData(string jsonString)
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any earlier DATA.dat, so only the latest string is kept.
        FileStream file = File.Create(Application.persistentDataPath + "/DATA.dat");
        bf.Serialize(file, jsonString);
        file.Close();
    }
    void OnTriggerEnter2D(Collider2D collision)
    {

    }
}
[Serializable]
public class DADADA
{
    int num;
    string name;
}
