using System;

/// <summary>
/// 随机名字列表 {"names": [...]}
/// </summary>
[Serializable]
public class NamesJSON
{
    public string[] names;
}
