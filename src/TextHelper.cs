using UnityEngine;

/// <summary>
/// Const strings are inlined at every use. The trailing space in str2 is part of the displayed
/// text.
/// </summary>
public class TextHelper
{
    //Oh my gosh! I can’t believe I did it!
    public const string str1 = "Oh my gosh! I can’t believe I did it!";
    //I have opened my own jewelry shop! 
    public const string str2 = "I have opened my own jewelry shop! ";
    //Today is the opening day, 
    //many guests will be coming.
    public const string str3 = "Today is the opening day, many guests will be coming.";
    //I must look my best!
    public const string str4 = "I must look my best!";
    //And show off my amazing jewelry making skills to them!
    public const string str5 = "And show off my amazing jewelry making skills to them!";

    void Start ()
    {
    }
	
    void Update ()
    {
	
    }
}
