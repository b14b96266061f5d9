/*
 * Turns a JSON response into a login bonus: a sheet of daily bonuses, today's and the next day's
 * entries picked by day number, and an optional list of cumulative bonuses. Any required key that
 * is missing or of the wrong shape makes JsonToObject return null instead of a partly filled
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;

public class BaseLoginBonus
{
    private BaseBonus todaybonus;
	private BaseBonus nextbonus;
	public int sum_day;
	public int sheet_today;
	public int sheet_day;
	public List<BaseBonus> sheet = new List<BaseBonus>();
    public List<BaseBonus> sum = new List<BaseBonus>();
    
    public BaseBonus TodayBonus
    {
        get { return todaybonus; }
    }
	
	public BaseBonus NextBonus
    {
        get { return nextbonus; }
    }
    
    public static BaseLoginBonus JsonToObject(string json)
	{
        var result = json.dictionaryFromJson();
		// The response must hold a boolean "result"; when it is false the method returns null
		// without reading "entry".
		if((bool)result["result"])
        {
            if (result.ContainsKey("entry") == false)
            {
                return null;
            }

            BaseLoginBonus b = new BaseLoginBonus();
            var entry = result["entry"] as Dictionary<string, object>; 
			if(entry == null)
			{
				return null;
			}

            // "sheet" and "sheet_today" are required, while "sheet_day" and "sum_day" are optional
            // and stay 0 when absent.
            if (entry.ContainsKey("sheet") == false || entry.ContainsKey("sheet_today") == false)
            {
                return null;
            }

			// TryParse leaves sheet_today at 0 when the value is not an integer, so no sheet entry
			// is then picked as today.
			int.TryParse(entry["sheet_today"].ToString(), out b.sheet_today);

			if(entry.ContainsKey("sheet_day"))
			{
				int.TryParse(entry["sheet_day"].ToString(), out b.sheet_day);
			}
			
			if(entry.ContainsKey("sum_day"))
			{
				int.TryParse(entry["sum_day"].ToString(), out b.sum_day);
			}
			
            var sheet = entry["sheet"] as List<object>;
			if(sheet == null)
			{
				return null;
			}
			
			// Each sheet element is passed in its string form to BaseBonus.JsonToObject, which
			// parses it again as JSON.
			foreach(var val in sheet)
			{
				BaseBonus bonus = BaseBonus.JsonToObject(val.ToString());
				b.sheet.Add(bonus);
			}
			
			if(b.sheet == null || b.sheet.Count == 0)
			{
                return null;
            }

			// Today is the first entry whose day equals sheet_today, and next is the first entry
			// for the following day: with sheet_today 3, day 3 is today and day 4 is next. Either
			// stays null when no entry matches.
			var today = b.sheet.Where(bonus => bonus.day == b.sheet_today).ToList();
			if(today.Count > 0)
			{
				b.todaybonus = today.ElementAt(0);
			}

			var next = b.sheet.Where(bonus => bonus.day == b.sheet_today + 1).ToList();
			if(next.Count() > 0)
			{
				b.nextbonus = next.ElementAt(0);
			}

			// Every day up to and including today is marked checked; with sheet_today 3, days 1, 2
			// and 3 get the check mark.
			b.sheet.ForEach(bonus => 
			{ 
				if(bonus.day <= b.sheet_today)
				{
					bonus.Checked = true;
				}
			});
			
			b.sheet.ForEach(bonus => 
			{ 
				bonus.IsToday = bonus.day == b.sheet_today;
			});


            // "sum" is optional and the list stays empty without it; LoginBonusDialog and
            // LoginBonusInitialize only act on it when it has entries.
            if(entry.ContainsKey("sum"))
            {
                var sum = entry["sum"] as List<object>;

                foreach(var val in sum)
                {
                    BaseBonus bonus = BaseBonus.JsonToObject(val.ToString());
                    b.sum.Add(bonus);
                }
            }


            return b;
        }
        return null;
	}
}
