/// <summary>
/// Wraps a purchase id string, converting implicitly to and from string.
/// </summary>
public struct Purchase
{
public string id;

public Purchase(string id) {
	this.id = id;
}

public static implicit operator Purchase(string value) {
	return new Purchase(value);
}

public static implicit operator string(Purchase value) {
	return value.id;
}
}
