/*
 * Checks and reshapes one tab-separated pet skill table held in the inherited _tableBuffer. The
 * base loader calls VerifyTable first and runs RemakeTableForServer and RemakeTableForClient only
 * when it returns true. The remake methods parse numbers and codes without their own try blocks,
 * so a value they cannot parse throws out of them. All three methods split the buffer into lines
 * and fields the same way, skip blank lines and rows whose first field is "//", and look fields up
 * through TableColumn. The server output has nine fields per row; the client output has
 * twenty-three and drops its final newline.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Globalization;

public class AfPetSkillTableLoader : AfTableLoader
{
	//==========================================================
	// get table override functions
	//==========================================================
	public AfPetSkillTableLoader() : base()
	{
	}

	/// <summary>
	/// Returns the address the base loader downloads from; its query asks the spreadsheet service
	/// for tab-separated output, which is what the tab splitting in this class expects.
	/// </summary>
	protected override string GetTableUrl() 
	{ 
		return "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/export?format=tsv&id=SPREADSHEET_ID&gid=0"; 
	}
	
	/// <summary>
	/// Name of the file the base loader writes into the client folder; that file holds the Base64
	/// form of RemakeTableForClient's output, not plain tab-separated text.
	/// </summary>
	protected override string GetTableFilename() 
	{ 
		return "PetSkillTable.tsv"; 
	}

	//==========================================================
	// verify table override functions
	//==========================================================
	private enum TableColumn
	{
		/// <summary>
		/// Each value is used directly as a field index. Index 0 holds the row marker, read as
		/// COMMENT-1, so COMMENT is field 1 and RANGE is field 26. VerifyTable reads up to
		/// COOLTIME_MAX (field 25) and the client remake reads up to RANGE, so a row needs 26 and
		/// 27 fields for them.
		/// </summary>
		COMMENT = 1,
		ID,
		NAME,
		DESC,
		TYPE,
		RARE,
		MAX_LV,
		EXP_TYPE,
		REWARD_EXP,
		FUNCTION,
		TARGET,
		STACK,
		INVOKE_RATE_MIN,
		INVOKE_RATE_MAX,
		ELEMENT_TYPE,
		INCREASE_STATUS,
		INCREASE_VALUE_MIN,
		INCREASE_VALUE_MAX,
		DECREASE_STATUS,
		DECREASE_VALUE_MIN,
		DECREASE_VALUE_MAX,
		DURATION_MIN,
		DURATION_MAX,
		COOLTIME_MIN,
		COOLTIME_MAX,
		RANGE,
	}

	/// <summary>
	/// Function code with two special rules: it is the only function allowed to leave TARGET empty,
	/// and it is the only one whose increase status and values reach the server table.
	/// </summary>
	private const int SKILL_FUNCTION_GROUP = 16;

	/// <summary>
	/// Walks every data row and runs every column check without stopping at the first failure. Any
	/// failed check clears success, so one bad field anywhere fails the whole table. A parse
	/// exception and an out-of-range value are treated the same way.
	/// </summary>
	protected override bool VerifyTable()
	{
		// An empty or missing buffer, as left by a failed download, fails verification, so nothing
		// is remade or uploaded.
		if (string.IsNullOrEmpty (_tableBuffer))
						return false;

		bool success = true;
		
		int errorCount = 0;

		// The split keeps a trailing empty line if the buffer ends with a newline. Such a line has
		// a single field, so it is skipped before the columns are read.
		string[] lines = Regex.Split(_tableBuffer, "\n");
		for (int lineCount = 0; lineCount < lines.Length; lineCount++)
		{	
			if(string.IsNullOrEmpty(lines[lineCount]))
				continue;

			// Fields are split on tab only and are not trimmed here; only the code lookups call
			// Trim before converting.
			string[] fields = Regex.Split(lines[lineCount], "\t");
			
			// comment
			if(fields[(int)TableColumn.COMMENT-1] == "//")
				continue;

			// id
			try
			{
				// Convert.ToInt32 throws on an empty or non-integer field, and the catch counts
				// that as a failure. A parsed id must be at least 1.
				int id = System.Convert.ToInt32(fields[(int)TableColumn.ID]);
				if(id <= 0)
				{
					success = false;
					errorCount++;
				}
			}
			catch (Exception e)
			{
				success = false;
				errorCount++;
			}

			// name
			string name = fields[(int)TableColumn.NAME];
			if(string.IsNullOrEmpty(name))
			{
				success = false;
				errorCount++;
			}

			// desc
			string desc = fields[(int)TableColumn.DESC];
			if(string.IsNullOrEmpty(desc))
			{
				success = false;
				errorCount++;
			}

			// original
			try
			{
				// TYPE accepts only 0 or 1; for example, "2" fails the range check and "" fails in
				// the catch.
				int original = System.Convert.ToInt32(fields[(int)TableColumn.TYPE]);
				if(original != 0 && original != 1)
				{
					success = false;
					errorCount++;
				}
			}
			catch (Exception e)
			{
				success = false;
				errorCount++;
			}

			// max lv
			try
			{
				int maxLv = System.Convert.ToInt32(fields[(int)TableColumn.MAX_LV]);
				if(maxLv <= 0)
				{
					success = false;
					errorCount++;
				}
			}
			catch (Exception e)
			{
				success = false;
				errorCount++;
			}

			// reward exp
			try
			{
				int rewardExp = System.Convert.ToInt32(fields[(int)TableColumn.REWARD_EXP]);
				if(rewardExp <= 0)
				{
					success = false;
					errorCount++;
				}
			}
			catch (Exception e)
			{
				success = false;
				errorCount++;
			}

			// exp type
			try
			{
				int expType = System.Convert.ToInt32(fields[(int)TableColumn.EXP_TYPE]);
				if(expType <= 0)
				{
					success = false;
					errorCount++;
				}
			}
			catch (Exception e)
			{
				success = false;
				errorCount++;
			}

			// function
			int skillFunction = -1;
			try
			{
				// The code lookup must give a positive number. Its result is kept for the TARGET
				// rule below, and skillFunction stays -1 if the lookup throws.
				skillFunction = AfDefines.ConvertSkillFunction(fields[(int)TableColumn.FUNCTION].Trim());
				if(skillFunction <= 0)
				{
					success = false;
					errorCount++;
				}
			}
			catch (Exception e)
			{
				success = false;
				errorCount++;
			}

			// target
			if(!string.IsNullOrEmpty(fields[(int)TableColumn.TARGET]))
			{
				try
				{
					int skillTarget = AfDefines.ConvertSkillTarget(fields[(int)TableColumn.TARGET].Trim());	
					if(skillTarget <= 0)
					{
						success = false;
						errorCount++;
					}
				}
				catch (Exception e)
				{
					success = false;
					errorCount++;
				}
			}
			else if(skillFunction != SKILL_FUNCTION_GROUP)
			{
				// An empty TARGET is allowed only on group-function rows. Any other function,
				// including -1 from a failed lookup, needs a target.
				success = false;
				errorCount++;
			}

			// stack
			if(!string.IsNullOrEmpty(fields[(int)TableColumn.STACK]))
			{
				try
				{
					// Only checks that a filled STACK parses as a bool. bool.Parse ignores case
					// and surrounding whitespace, so "TRUE" and " false" both pass.
					bool.Parse(fields[(int)TableColumn.STACK]);
				}
				catch (Exception e)
				{
					success = false;
					errorCount++;
				}
			}
			
			// invoke rate
			if(!string.IsNullOrEmpty(fields[(int)TableColumn.INVOKE_RATE_MIN]))
			{
				// An empty MIN skips both rate checks, even when MAX is filled. Once MIN is
				// filled, MAX must also be filled and positive, and it must be at least MIN; for
				// example, 30 and 20 fails because 30 > 20. If MIN cannot be parsed it stays 0,
				// and that failure is already counted in the catch.
				float minInvokeRate = 0f;
				try
				{
					minInvokeRate = System.Convert.ToSingle(fields[(int)TableColumn.INVOKE_RATE_MIN], CultureInfo.InvariantCulture);
					if(minInvokeRate <= 0f)
					{
						success = false;
						errorCount++;
					}
				}
				catch (Exception e)
				{
					success = false;
					errorCount++;
				}

				if(!string.IsNullOrEmpty(fields[(int)TableColumn.INVOKE_RATE_MAX]))
				{
					try
					{
						float maxInvokeRate = System.Convert.ToSingle(fields[(int)TableColumn.INVOKE_RATE_MAX], CultureInfo.InvariantCulture);
						if(maxInvokeRate <= 0f || minInvokeRate > maxInvokeRate)
						{
							success = false;
							errorCount++;
						}
					}
					catch (Exception e)
					{
						success = false;
						errorCount++;
					}	
				}
				else
				{
					success = false;
					errorCount++;
				}
			}

			// element type
			if(!string.IsNullOrEmpty(fields[(int)TableColumn.ELEMENT_TYPE]))
			{
				try
				{
					int elementType = AfDefines.ConvertElementType(fields[(int)TableColumn.ELEMENT_TYPE].Trim());	
					if(elementType <= 0)
					{
						success = false;
						errorCount++;
					}
				}
				catch (Exception e)
				{
					success = false;
					errorCount++;
				}
			}

			// increase status
			if(!string.IsNullOrEmpty(fields[(int)TableColumn.INCREASE_STATUS]))
			{
				try
				{
					// INCREASE_STATUS gates the two increase values. When it is filled, both
					// values are required; when it is empty, neither value is checked.
					int status = AfDefines.ConvertSkillParam(fields[(int)TableColumn.INCREASE_STATUS].Trim());	
					if(status <= 0)
					{
						success = false;
						errorCount++;
					}
				}
				catch (Exception e)
				{
					success = false;
					errorCount++;
				}

				// Because minValue starts at 99999, a missing or unparsable MIN also makes the MAX
				// comparison fail. For example, MAX "50%" becomes 0.5, and 99999 > 0.5 counts a
				// second error.
				float minValue = 99999f;
				if(!string.IsNullOrEmpty(fields[(int)TableColumn.INCREASE_VALUE_MIN]))
				{
					try 
					{
						string str = fields[(int)TableColumn.INCREASE_VALUE_MIN];
						// A trailing percent sign turns the number into a fraction, so "15%"
						// becomes 0.15 while "15" stays 15. MIN and MAX are compared after each
						// one's own scaling.
						if(str.Contains("%"))
						{
							str = str.Replace("%", string.Empty);
							minValue = float.Parse(str, CultureInfo.InvariantCulture);
							minValue /= 100f;
						}
						else
						{
							minValue = float.Parse(str, CultureInfo.InvariantCulture);
						}
						
						if(minValue <= 0f)
						{
							success = false;
							errorCount++;
						}
					}
					catch (Exception e)
					{
						success = false;
						errorCount++;
					}
				}
				else
				{
					success = false;
					errorCount++;
				}

				if(!string.IsNullOrEmpty(fields[(int)TableColumn.INCREASE_VALUE_MAX]))
				{
					try
					{
						float maxValue = 0f;
						string str = fields[(int)TableColumn.INCREASE_VALUE_MAX];
						if(str.Contains("%"))
						{
							str = str.Replace("%", string.Empty);
							maxValue = float.Parse(str, CultureInfo.InvariantCulture);
							maxValue /= 100f;
						}
						else
						{
							maxValue = float.Parse(str, CultureInfo.InvariantCulture);
						}

						if(maxValue <= 0f || minValue > maxValue)
						{
							success = false;
							errorCount++;
						}
					}
					catch (Exception e)
					{
						success = false;
						errorCount++;
					}	
				}
				else
				{
					success = false;
					errorCount++;
				}
			}
			
			// decrease status
			if(!string.IsNullOrEmpty(fields[(int)TableColumn.DECREASE_STATUS]))
			{
				try
				{
					// Same rule as for increase: a filled DECREASE_STATUS makes both decrease
					// values required.
					int status = AfDefines.ConvertSkillParam(fields[(int)TableColumn.DECREASE_STATUS].Trim());	
					if(status <= 0)
					{
						success = false;
						errorCount++;
					}
				}
				catch (Exception e)
				{
					success = false;
					errorCount++;
				}

				float minValue = 99999f;
				if(!string.IsNullOrEmpty(fields[(int)TableColumn.DECREASE_VALUE_MIN]))
				{
					try 
					{
						string str = fields[(int)TableColumn.DECREASE_VALUE_MIN];
						if(str.Contains("%"))
						{
							str = str.Replace("%", string.Empty);
							minValue = float.Parse(str, CultureInfo.InvariantCulture);
							minValue /= 100f;

							if(minValue <= 0f)
							{
								success = false;
								errorCount++;
							}
						}
						else if(str.Contains("~"))
						{
							// A value written as "a~b" only has to parse on both sides, and
							// neither side is range-checked. "~" is not a regex metacharacter, so
							// the split is literal. "1~" gives an empty right side, which
							// float.Parse rejects. minValue keeps 99999 here.
							string[] strs = Regex.Split(str, "~");
							float left = float.Parse(strs[0], CultureInfo.InvariantCulture);
							float right = float.Parse(strs[1], CultureInfo.InvariantCulture);
						}
						else
						{
							minValue = float.Parse(str, CultureInfo.InvariantCulture);
							if(minValue <= 0f)
							{
								success = false;
								errorCount++;
							}
						}
					}
					catch (Exception e)
					{
						success = false;
						errorCount++;
					}
				}
				else
				{
					success = false;
					errorCount++;
				}
				
				if(!string.IsNullOrEmpty(fields[(int)TableColumn.DECREASE_VALUE_MAX]))
				{
					try
					{
						float maxValue = 0f;
						string str = fields[(int)TableColumn.DECREASE_VALUE_MAX];
						if(str.Contains("%"))
						{
							str = str.Replace("%", string.Empty);
							maxValue = float.Parse(str, CultureInfo.InvariantCulture);
							maxValue /= 100f;

							if(maxValue <= 0f || minValue > maxValue)
							{
								success = false;
								errorCount++;
							}
						}
						else if(str.Contains("~"))
						{
							// In MAX, the "a~b" form skips the min/max comparison, so "1~2" passes
							// whatever MIN held. A plain MAX after a "~" MIN is compared against
							// 99999 and fails.
							string[] strs = Regex.Split(str, "~");
							float left = float.Parse(strs[0], CultureInfo.InvariantCulture);
							float right = float.Parse(strs[1], CultureInfo.InvariantCulture);
						}
						else
						{
							maxValue = float.Parse(str, CultureInfo.InvariantCulture);

							if(maxValue <= 0f || minValue > maxValue)
							{
								success = false;
								errorCount++;
							}
						}
					}
					catch (Exception e)
					{
						success = false;
						errorCount++;
					}	
				}
				else
				{
					success = false;
					errorCount++;
				}
			}
			
			// duration
			if(!string.IsNullOrEmpty(fields[(int)TableColumn.DURATION_MIN]))
			{
				// Durations may be zero, since only negative values fail, whereas cooldowns below
				// must be above zero. As with the rates, an empty MIN skips the whole pair.
				float minDuration = 99999f;
				try 
				{
					minDuration = float.Parse(fields[(int)TableColumn.DURATION_MIN], CultureInfo.InvariantCulture);
					if(minDuration < 0f)
					{
						success = false;
						errorCount++;
					}
				}
				catch (Exception e)
				{
					success = false;
					errorCount++;
				}

				if(!string.IsNullOrEmpty(fields[(int)TableColumn.DURATION_MAX]))
				{
					try
					{
						float maxDuration = float.Parse(fields[(int)TableColumn.DURATION_MAX], CultureInfo.InvariantCulture);
						if(maxDuration < 0f || minDuration > maxDuration)
						{
							success = false;
							errorCount++;
						}
					}
					catch (Exception e)
					{
						success = false;
						errorCount++;
					}	
				}
				else
				{
					success = false;
					errorCount++;
				}
			}
			
			// cooltime
			if(!string.IsNullOrEmpty(fields[(int)TableColumn.COOLTIME_MIN]))
			{
				// Both cooldown bounds must be positive, with MIN no greater than MAX. For
				// example, 3 and 3 passes, and 0 and 5 fails on MIN.
				float minCooltime = 99999f;
				try 
				{
					minCooltime = float.Parse(fields[(int)TableColumn.COOLTIME_MIN], CultureInfo.InvariantCulture);
					if(minCooltime <= 0f)
					{
						success = false;
						errorCount++;
					}
				}
				catch (Exception e)
				{
					success = false;
					errorCount++;
				}

				if(!string.IsNullOrEmpty(fields[(int)TableColumn.COOLTIME_MAX]))
				{
					try
					{
						float maxCooltime = float.Parse(fields[(int)TableColumn.COOLTIME_MAX], CultureInfo.InvariantCulture);
						if(maxCooltime <= 0f || minCooltime > maxCooltime)
						{
							success = false;
							errorCount++;
						}
					}
					catch (Exception e)
					{
						success = false;
						errorCount++;
					}	
				}
				else
				{
					success = false;
					errorCount++;
				}
			}
		}
		
		// Returns false if any check in any row failed, and the base loader then skips both
		// remakes and uploads.
		return success;
	}

	//==========================================================
	// remake table override functions
	//==========================================================
	// remake table for server
	protected override string RemakeTableForServer()
	{
		// Builds nine tab-separated fields per row: id, TYPE, MAX_LV, EXP_TYPE and REWARD_EXP as
		// trimmed text, then four fields that carry data only for group-function rows and hold
		// "-1" otherwise. Each row ends with a newline, including the last.
		StringBuilder sb = new StringBuilder ();
		
		string[] lines = Regex.Split(_tableBuffer, "\n");
		for (int lineCount = 0; lineCount < lines.Length; lineCount++)
		{
			if(string.IsNullOrEmpty(lines[lineCount]))
				continue;

			string[] fields = Regex.Split(lines[lineCount], "\t");
			
			// comment
			if(fields[(int)TableColumn.COMMENT-1] == "//")
				continue;
			
			// id
			sb.Append(fields[(int)TableColumn.ID].Trim());
			sb.Append("\t");
			
			// original
			sb.Append(fields[(int)TableColumn.TYPE].Trim());
			sb.Append("\t");
			
			// max lv
			sb.Append(fields[(int)TableColumn.MAX_LV].Trim());
			sb.Append("\t");
			
			// exp_type
			sb.Append(fields[(int)TableColumn.EXP_TYPE].Trim());
			sb.Append("\t");

			// reward exp
			sb.Append(fields[(int)TableColumn.REWARD_EXP].Trim());
			sb.Append("\t");
			
			// function
			int skillFunction = AfDefines.ConvertSkillFunction(fields[(int)TableColumn.FUNCTION].Trim());	
			// Only the group code is written through; every other function, including valid ones,
			// becomes -1 in the server table.
			if(skillFunction == SKILL_FUNCTION_GROUP)
			{
				sb.Append(skillFunction);
			}
			else
			{
				sb.Append("-1");
			}
			sb.Append("\t");
			
			if(skillFunction == SKILL_FUNCTION_GROUP)
			{
				int skillParam = AfDefines.ConvertSkillParam(fields[(int)TableColumn.INCREASE_STATUS].Trim());	
				sb.Append(skillParam);
			}
			else
			{
				sb.Append("-1");
			}
			sb.Append("\t");
			
			// invoke_rate_min
			if(skillFunction == SKILL_FUNCTION_GROUP)
			{
				// invoke_rate
				string str = fields[(int)TableColumn.INCREASE_VALUE_MIN].Trim();
				// The value is re-formatted through float.Parse and invariant ToString, so "25%"
				// is written as 0.25 and "3.50" as 3.5.
				if(str.Contains("%"))
				{
					sb.Append((float.Parse(str.Replace("%", string.Empty), CultureInfo.InvariantCulture) / 100f).ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					sb.Append(float.Parse(str, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
				}
			}
			else
			{
				sb.Append("-1");
			}
			sb.Append("\t");
			
			// invoke_rate_max
			if(skillFunction == SKILL_FUNCTION_GROUP)
			{
				// invoke_rate
				string str = fields[(int)TableColumn.INCREASE_VALUE_MAX].Trim();
				if(str.Contains("%"))
				{
					sb.Append((float.Parse(str.Replace("%", string.Empty), CultureInfo.InvariantCulture) / 100f).ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					sb.Append(float.Parse(str, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
				}
			}
			else
			{
				sb.Append("-1");
			}
			sb.Append("\n");
		}
		
		return sb.ToString();
	}

	// remake table for client
	protected override string RemakeTableForClient()
	{
		// Builds twenty-three tab-separated fields per row in the order appended below; inserting
		// or moving a field shifts every later column of the output. Function, target, element and
		// the two status columns are written as the numbers the AfDefines lookups return.
		StringBuilder sb = new StringBuilder ();
		
		string[] lines = Regex.Split(_tableBuffer, "\n");
		for (int lineCount = 0; lineCount < lines.Length; lineCount++)
		{
			if(string.IsNullOrEmpty(lines[lineCount]))
				continue;

			string[] fields = Regex.Split(lines[lineCount], "\t");
			
			// comment
			if(fields[(int)TableColumn.COMMENT-1] == "//")
				continue;
			
			// id
			sb.Append(fields[(int)TableColumn.ID].Trim());
			sb.Append("\t");
			
			// name
			sb.Append(fields[(int)TableColumn.NAME].Trim());
			sb.Append("\t");
			
			// desc
			sb.Append(fields[(int)TableColumn.DESC].Trim());
			sb.Append("\t");
			
			// original
			sb.Append(fields[(int)TableColumn.TYPE].Trim());
			sb.Append("\t");

			// max lv
			sb.Append(fields[(int)TableColumn.MAX_LV].Trim());
			sb.Append("\t");

			// reward exp
			sb.Append(fields[(int)TableColumn.REWARD_EXP].Trim());
			sb.Append("\t");
			
			// function
			int function = AfDefines.ConvertSkillFunction(fields[(int)TableColumn.FUNCTION].Trim());
			sb.Append(function);
			sb.Append("\t");
			
			// target
			int target = AfDefines.ConvertSkillTarget(fields[(int)TableColumn.TARGET].Trim());
			sb.Append(target);
			sb.Append("\t");
			
			// stack
			sb.Append(string.IsNullOrEmpty(fields[(int)TableColumn.STACK].Trim()) ? "FALSE" : fields[(int)TableColumn.STACK].Trim());
			sb.Append("\t");
			
			// invoke_rate_min
			sb.Append(string.IsNullOrEmpty(fields[(int)TableColumn.INVOKE_RATE_MIN].Trim()) ? "100" : fields[(int)TableColumn.INVOKE_RATE_MIN].Trim());
			sb.Append("\t");
			
			// invoke_rate_max
			sb.Append(string.IsNullOrEmpty(fields[(int)TableColumn.INVOKE_RATE_MAX].Trim()) ? "100" : fields[(int)TableColumn.INVOKE_RATE_MAX].Trim());
			sb.Append("\t");

			// element type
			int elementType = AfDefines.ConvertElementType(fields[(int)TableColumn.ELEMENT_TYPE].Trim());
			sb.Append(elementType);
			sb.Append("\t");

			// increase status	
			int increaseStatus = AfDefines.ConvertSkillParam(fields[(int)TableColumn.INCREASE_STATUS].Trim());
			sb.Append(increaseStatus);
			sb.Append("\t");
			
			// increase value min	
			string str1 = fields[(int)TableColumn.INCREASE_VALUE_MIN].Trim();
			// Unlike the server remake, a plain value is copied as text here, so "3.50" stays
			// "3.50", while a percent value is converted, so "25%" becomes 0.25. An empty field
			// becomes -1.
			if(!string.IsNullOrEmpty(str1))
			{
				if(str1.Contains("%"))
				{
					sb.Append((float.Parse(str1.Replace("%", string.Empty), CultureInfo.InvariantCulture) / 100f).ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					sb.Append(str1);
				}
			}
			else
			{
				sb.Append("-1");
			}
			sb.Append("\t");
			
			// increase value max	
			string str2 = fields[(int)TableColumn.INCREASE_VALUE_MAX].Trim();
			if(!string.IsNullOrEmpty(str2))
			{
				if(str2.Contains("%"))
				{
					sb.Append((float.Parse(str2.Replace("%", string.Empty), CultureInfo.InvariantCulture) / 100f).ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					sb.Append(str2);
				}
			}
			else
			{
				sb.Append("-1");
			}
			sb.Append("\t");

			// decrease status	
			int decreaseStatus = AfDefines.ConvertSkillParam(fields[(int)TableColumn.DECREASE_STATUS].Trim());
			sb.Append(decreaseStatus);
			sb.Append("\t");
			
			// decrease value min	
			string str3 = fields[(int)TableColumn.DECREASE_VALUE_MIN].Trim();
			if(!string.IsNullOrEmpty(str3))
			{
				if(str3.Contains("%"))
				{
					sb.Append((float.Parse(str3.Replace("%", string.Empty), CultureInfo.InvariantCulture) / 100f).ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					sb.Append(str3);
				}
			}
			else
			{
				sb.Append("-1");
			}
			sb.Append("\t");
			
			// decrease value max	
			string str4 = fields[(int)TableColumn.DECREASE_VALUE_MAX].Trim();
			if(!string.IsNullOrEmpty(str4))
			{
				if(str4.Contains("%"))
				{
					sb.Append((float.Parse(str4.Replace("%", string.Empty), CultureInfo.InvariantCulture) / 100f).ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					sb.Append(str4);
				}
			}
			else
			{
				sb.Append("-1");
			}
			sb.Append("\t");
			
			// duration_min
			sb.Append(string.IsNullOrEmpty(fields[(int)TableColumn.DURATION_MIN].Trim()) ? "0" : fields[(int)TableColumn.DURATION_MIN].Trim());
			sb.Append("\t");
			
			// duration_max
			sb.Append(string.IsNullOrEmpty(fields[(int)TableColumn.DURATION_MAX].Trim()) ? "0" : fields[(int)TableColumn.DURATION_MAX].Trim());
			sb.Append("\t");
			
			// cooltime_min
			sb.Append(string.IsNullOrEmpty(fields[(int)TableColumn.COOLTIME_MIN].Trim()) ? "0" : fields[(int)TableColumn.COOLTIME_MIN].Trim());
			sb.Append("\t");
			
			// cooltime_max
			sb.Append(string.IsNullOrEmpty(fields[(int)TableColumn.COOLTIME_MAX].Trim()) ? "0" : fields[(int)TableColumn.COOLTIME_MAX].Trim());
			sb.Append("\t");
			
			// range
			sb.Append(string.IsNullOrEmpty(fields[(int)TableColumn.RANGE].Trim()) ? "0" : fields[(int)TableColumn.RANGE].Trim());
			sb.Append("\n");
		}
		
		// Drops the final newline. With no data rows the builder is empty, and Remove(-1, 1)
		// throws ArgumentOutOfRangeException.
		sb.Remove(sb.Length-1, 1);
		
		return sb.ToString();
	}
}
