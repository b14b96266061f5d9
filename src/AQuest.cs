using System;

/// <summary>
/// A quest goal parsed from its script, "Subject/CONDITION/value", such as
/// "Distance/RUN_OVER/500" or "Jump/JUMP_UNDER/50". Slashes may come escaped as "\/".
/// </summary>
public class AQuest
{
	public enum QuestTypes
	{
		None,
		Distance,
		JumpCounter,
		ItemCounter,
		Extermination,
	}

	public readonly string Subject;
	public readonly string Condition;
	public readonly int Value;

	AQuest(string subject, string condition, int value)
	{
		Subject = subject;
		Condition = condition;
		Value = value;
	}

	/// <summary>
	/// Null when the script does not hold three parts or its value is not a whole number.
	/// </summary>
	public static AQuest ParseScript(string script)
	{
		if (string.IsNullOrEmpty(script))
		{
			return null;
		}
		string[] parts = script.Replace("\\/", "/").Split('/');
		int value;
		if (parts.Length != 3 || !int.TryParse(parts[2], out value))
		{
			return null;
		}
		return new AQuest(parts[0], parts[1], value);
	}
}
