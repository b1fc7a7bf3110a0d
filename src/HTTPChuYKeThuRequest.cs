/*
 * Request data that pairs an account id and token with an enemy id, all as public fields.
 */
using UnityEngine;

public class HTTPChuYKeThuRequest
{
	public int aid;
	public string token;
	public int enemyId;
}
