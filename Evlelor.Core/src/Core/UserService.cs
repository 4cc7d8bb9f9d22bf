/*
 * Defines the field tags sent with client update events and the client's registration states.
 */
namespace Evlelor.Core
{
	public enum ClientFields
	{
		SIGNATURE	= 0,
		NAME		= 1,
		NUMBER		= 2,
		ID			= 3,
		BALANCE		= 4,
		STATUS		= 5,
		APP_START_COUNT	= 6,
		DEVICE_TOKEN = 7,
		PHONE = 8
	}

	public enum ClientRegStatus
	{
		REGISTERED			= 0,
		CARD_CONFIRMATION	= 1
	}
}
