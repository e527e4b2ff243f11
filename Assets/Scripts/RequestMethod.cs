/*
 * Two request method values, GET and POST, numbered from zero.
 */
using UnityEngine;

public enum RequestMethod
{
	REQUEST_METHOD_GET,
	REQUEST_METHOD_POST
}
