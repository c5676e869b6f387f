/*
 * Declares database file version 1 with a fixed file name; its InitializeOrUpgrade override does
 * nothing.
 */
using System;

namespace VELSANIA.Core.Database
{
	public class DbFileV1 : DbFile
	{
		public const string DB_FILENAME = "FOADB.db3";

		public DbFileV1() : base()
		{
		}
	
		public override void InitializeOrUpgrade()
		{
		}

		public override int Version
		{
			get
			{
				return 1;
			}
		}

		public override string DbFilename
		{

			get
			{
				return DB_FILENAME;
			}
		}
	}
}
