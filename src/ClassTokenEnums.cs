using System;

namespace MarinePlotter
{
	/// <summary>
	/// Impersonation level of an access token
	/// </summary>
	enum SecurityImpersonationLevel
	{
		/// <summary>
		/// Order follows the Windows impersonation levels, from least to most access.
		/// </summary>
		Anonymous,
		Identification,
		Impersonation,
		Delegation
	}

	/// <summary>
	/// Access rights of an access token
	/// </summary>
	[Flags]
	enum TokenAccessLevels
	{
		/// <summary>
		/// Flag values; combine them with bitwise OR.
		/// </summary>
		AssignPrimary = 1,
		Duplicate = 2,
		Impersonate = 4,
		Query = 8,
		QuerySource = 16,
		AdjustPrivileges = 32,
		AdjustGroups = 64,
		AdjustDefault = 128,
		AdjustSessionId = 256,
		/// <summary>
		/// Read is 131072 plus Query (8): read-control right and Query.
		/// </summary>
		Read = 131080,
		/// <summary>
		/// Write is 131072 plus the four Adjust rights (32+64+128).
		/// </summary>
		Write = 131296,
		/// <summary>
		/// AllAccess is 983040 in standard rights plus all nine specific rights (511).
		/// </summary>
		AllAccess = 983551,
		MaximumAllowed = 33554432
	}

	/// <summary>
	/// Kind of access token
	/// </summary>
	enum TokenType
	{
		Primary = 1,
		Impersonation = 2
	}
}
