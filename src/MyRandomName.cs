using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MyRandomName
{
    private System.Random rand;
    private List<string> Names;
    public MyRandomName(System.Random rand)
    {
        // The shared Random means the name sequence follows the caller's seed.
        NamesJSON namesJson = JsonUtility.FromJson<NamesJSON>(GetRandomNameAsset());
        this.rand = rand;
        
        Names = new List<string>(namesJson.names);
    }

    /// <summary>
    /// Generates a name.
    /// </summary>
    /// <example>Generates the following: John Doe</example>
    public string Generate()
    {

        // Names are drawn with replacement. An empty list makes Next(0) return 0, and indexing
        // then throws ArgumentOutOfRangeException.
        return Names[rand.Next(Names.Count)];
    }
    
    /// <summary>
    /// Generate multiple random names.
    /// </summary>
    /// <param name="number">Amount of names to generate.</param>
    public List<string> RandomNames(int number)
    {
        List<string> NameList = new List<string>();

        // A number of zero or less returns an empty list.
        for (int i = 0; i < number; i++)
        {
            NameList.Add(this.Generate());
        }

        return NameList;
    }

    public string GetRandomNameAsset()
    {
        return Resources.Load<TextAsset>("RandomNames").text;
    }
    
}
