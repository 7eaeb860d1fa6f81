// Stand-in for the online service's ghost recording (namespace GamenetAPI): the recorder keeps events with
// their time since Start (UnityEngine.Time.time) and a header, written as
// {"header":{...},"events":[{"time":1.5,"event":{...}},...]}; the player loads that and raises each event
// once its time has passed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace GamenetAPI {
	public class TimedGhostRecorder<TEvent, THeader> : IJSONEncodable
		where TEvent : IJSONEncodable where THeader : IJSONEncodable, new() {
		public THeader header = new THeader();
		private readonly List<KeyValuePair<float, TEvent>> events = new List<KeyValuePair<float, TEvent>>();
		private float startTime;

		/// <summary>Starts a new recording: time zero is now and earlier events are dropped.</summary>
		public void Start() {
			startTime = Time.time;
			events.Clear();
		}

		public void Record(TEvent e) {
			events.Add(new KeyValuePair<float, TEvent>(Time.time - startTime, e));
		}

		public string ConvertToJSON() {
			StringBuilder json = new StringBuilder("{\"header\":").Append(header.ConvertToJSON()).Append(",\"events\":[");
			for (int i = 0; i < events.Count; i++) {
				if (i > 0) json.Append(',');
				json.Append("{\"time\":").Append(events[i].Key.ToString("R", CultureInfo.InvariantCulture))
					.Append(",\"event\":").Append(events[i].Value.ConvertToJSON()).Append('}');
			}
			return json.Append("]}").ToString();
		}
	}

	public class TimedGhostPlayer<TEvent, THeader>
		where TEvent : IJSONEntity, new() where THeader : IJSONEntity, new() {
		private class Entry : IJSONEntity {
			public float time;
			public TEvent e = new TEvent();

			public void PopulateFromJSON(JSONWrapper json) {
				JSONWrapper child = null;
				json.Get("time", ref time);
				if (json.Get("event", ref child)) e.PopulateFromJSON(child);
			}
		}

		public event Action<TEvent> OnEvent;
		public THeader header = new THeader();
		private List<Entry> events = new List<Entry>();
		private float time;
		private int next;

		/// <summary>Loads a recording made by TimedGhostRecorder and plays it from time zero.</summary>
		public void Load(string json) {
			JSONWrapper data = new JSONWrapper(json), child = null;
			header = new THeader();
			if (data.Get("header", ref child)) header.PopulateFromJSON(child);
			events = new List<Entry>();
			data.Get("events", ref events);
			time = 0;
			next = 0;
		}

		public void Update(float dt) {
			time += dt;
			while (next < events.Count && events[next].time <= time) {
				TEvent e = events[next++].e;
				if (OnEvent != null) OnEvent(e);
			}
		}
	}
}
