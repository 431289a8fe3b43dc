using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class MyRandomName
{
    private System.Random rand;
    private class NameList
    {
        public string[] names { get; set; }
        public NameList()
        { names = new string[0]; }
    }
    private List<string> Names;
    public MyRandomName(System.Random rand)
    {
        // The shared Random means the name sequence follows the caller's seed.
        NamesJSON t = JsonUtility.FromJson<NamesJSON>(GetRandomNameAsset());
        this.rand = rand;
        
        NameList x = new NameList();
        x.names = t.names;
        Names = new List<string>(x.names);
    }

    /// <summary>
    /// Generates a name.
    /// </summary>
    /// <example>Generates the following: John Doe</example>
    public string Generate()
    {

        // Names are drawn with replacement. An empty list makes Next(0) return 0, and indexing
        // then throws ArgumentOutOfRangeException.
        string Name = Names[rand.Next(Names.Count)];
        
        StringBuilder NameBuilder = new StringBuilder();
        NameBuilder.Append(Name);
        return NameBuilder.ToString();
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
