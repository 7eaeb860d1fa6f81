/*
 * JSON shapes for recorded ghost runs: each event stores its type and the running score, and the
 * header stores the final score.
 */
using UnityEngine;
using GamenetAPI;

public class DeathRiderGhostEvent : IJSONEncodable, IJSONEntity {
	public enum MessageType {
		CarKill,
		SceneryKill,
		Death
	}

	private MessageType _messageType;
	private int _score;

	public DeathRiderGhostEvent() {}
	public DeathRiderGhostEvent(MessageType messageType, int score) {
		_messageType = messageType;
		_score = score;
	}

	public MessageType messageType {
		get {
			return _messageType;
		}
	}

	public int score {
		get {
			return _score;
		}
	}

	public virtual string ConvertToJSON () {
		// The enum is written by name, and the score as a quoted string.
		return "{\"messageType\":\""+ messageType + "\",\"score\":\""+score+"\"}";
	}

	public virtual void PopulateFromJSON (JSONWrapper json) {
		// A missing messageType reads back as CarKill.
		_messageType = json.GetEnum<MessageType>("messageType",MessageType.CarKill);
		json.Get("score", ref _score);
	}
}

public class DeathRiderGhostHeader : IJSONEncodable, IJSONEntity {

	public int finalScore;

	public string ConvertToJSON () {
		return "{\"finalScore\":\""+finalScore+"\"}";
	}

	public void PopulateFromJSON (JSONWrapper json) {
		json.Get("finalScore", ref finalScore);
	}
}
