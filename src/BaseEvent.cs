/*
 * Turns a server JSON response into BaseEvent objects: JasonToList checks the "result" flag,
 * ParseList walks the "entry" array, and DictToObject copies each field that is present and
 * non-null onto a new event. The constructor points the inherited IdKey and TitleKey at "event_id"
 * and "event_title", and DictToObject reads the id and title through those keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Prime31;

public class BaseEvent : BaseStory
{
	public bool IsNew;
	public bool IsLocked;

	public enum EventType
	{
		WeeklyEvent = 1,
		PointEvent = 2,
		AthleticEvent = 3,
	};



	public BaseEvent() : base(){
		// These are set after base() runs, so they are the values DictToObject uses for the id and
		// title lookups.
		IdKey = "event_id";
		TitleKey = "event_title";
	}

	public int eventType;
	public DateTime openDate;
	public DateTime closeDate;
	public DateTime showOpenDate;
	public DateTime showCloseDate;

	/// <summary>
	/// JSON to the LIST.
	/// </summary>
	/// <returns>The list.</returns>
	/// <param name="json">Json.</param>
	public static List<BaseEvent> JasonToList ( string json)
	{
		Dictionary<string, object> cdict = Prime31.JsonExtensions.dictionaryFromJson(json);

		// A missing "result" key or a non-bool value throws; false gives an empty list.
		if ((bool)cdict["result"]) {
			List<object> storydatalist = cdict["entry"] as List<object>;
			return ParseList(storydatalist);
		}
		
		return new List<BaseEvent>();
	}

	public static List<BaseEvent> ParseList (List<object> storylist)
	{
		List<BaseEvent> stories = new List<BaseEvent>();
		foreach (object ent in storylist) {
			stories.Add(DictToObject(ent as IDictionary<string, object>));
		}
		
		return stories;
	}

	public static BaseEvent DictToObject (IDictionary<string, object> storydict)
	{
		BaseEvent story = new BaseEvent();

		/// id.
		if (storydict.ContainsKey(story.IdKey) && storydict[story.IdKey] != null) {
			story.Id = storydict[story.IdKey].ToString();
		}
		/// title.
		if (storydict.ContainsKey(story.TitleKey) && storydict[story.TitleKey] != null) {
			story.Title = storydict[story.TitleKey].ToString();
		}
		/// image.
		if (storydict.ContainsKey("image") && storydict["image"] != null) {
			// The image value is stored directly as TexturePath, without any folder prefix.
			story.TexturePath = storydict["image"].ToString();
		}
		/// decription.
		if (storydict.ContainsKey("description") && storydict["description"] != null) {
			story.Description = storydict["description"].ToString();
		}
		/// locked
		if (storydict.ContainsKey("locked") && storydict["locked"] != null) {
			// locked and new are integer flags, and any nonzero value means true.
			story.IsLocked = int.Parse(storydict["locked"].ToString()) != 0;
		}
		/// new 
		if (storydict.ContainsKey("new") && storydict["new"] != null) {
			story.IsNew = int.Parse(storydict["new"].ToString()) != 0;
		}
		// event_type
		if (storydict.ContainsKey("event_type") && storydict["event_type"] != null) {
			story.eventType = int.Parse(storydict["event_type"].ToString());
		}
		// open_dt
		if (storydict.ContainsKey("open_dt") && storydict["open_dt"] != null) {
			// Convert.ToDateTime parses string values with the current culture, so a date format
			// that is read differently across locales may give different dates on different
			// devices.
			story.openDate = Convert.ToDateTime(storydict["open_dt"]);
		}
		// close_dt
		if (storydict.ContainsKey("close_dt") && storydict["close_dt"] != null) {
			story.closeDate = Convert.ToDateTime(storydict["close_dt"]);
		}
		// show_open_dt
		if (storydict.ContainsKey("show_open_dt") && storydict["show_open_dt"] != null) {
			story.showOpenDate = Convert.ToDateTime(storydict["show_open_dt"]);
		}
		// show_close_dt
		if (storydict.ContainsKey("show_close_dt") && storydict["show_close_dt"] != null) {
			story.showCloseDate = Convert.ToDateTime(storydict["show_close_dt"]);
		}
		return story;
	}
}
