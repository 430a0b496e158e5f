/*
 * Keeps an ini file in memory as a list of trimmed lines and works on it by section. The first
 * query or edit loads the file through Init, SetSection and ReplaceSection change the list in
 * place, and Save writes the whole list back after refreshing a backup copy. A section's body runs
 * from its bracketed header to the next line starting with '['. Lookups find the header with
 * StartsWith, edits need an exactly equal header line, and only the first occurrence of a section
 * is used.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CalveVan;

namespace Calrito.PDUAPI.ConfigData
{
	internal class IniFile
	{
		/// <summary>
		/// Set only by a successful Init; readers and editors call Init while it is false, so a
		/// failed read is tried again on the next call.
		/// </summary>
		public bool					initialized_ = false;

		protected Encoding			encoding_ = Encoding.ASCII;
		protected string			filePath_ = "";
		protected List<string>		content_ = new List<string>();

		public string FileName
		{
			get
			{
				return Path.GetFileName( filePath_ );
			}
		}

		public string FolderName
		{
			get
			{
				return Path.GetDirectoryName( filePath_ );
			}
		}

		/// <summary>
		/// Returns a copy of the file's content.
		/// </summary>
		public List<string> Content
		{
			get
			{
				return new List<string>( content_ );
			}
		}

		/// <summary>
		/// Returns reference to persistent instance of content.
		/// </summary>
		public List<string> PersistentContent
		{
			get
			{
				return content_;
			}
		}

		public IniFile( string FullPath )
		{
			filePath_ = FullPath;
		}

		public bool Init()
		{
			try
			{
				using( StreamReader reader = new StreamReader( filePath_, encoding_ ) )
				{
					for( ; ! reader.EndOfStream; )
					{
						// Trimming lets later header, comment and entry checks rely on StartsWith;
						// indentation is lost on Save.
						content_.Add( reader.ReadLine().Trim() );
					}
					reader.Close();
				}
			}
			catch( Exception ex )
			{
				System.Diagnostics.Debug.Fail( ex.Message );
				return false;
			}
			initialized_ = true;
			return true;
		}

		/// <summary>
		/// Returns null for an empty section name, an empty dictionary for a missing section, and
		/// otherwise the active entries by name; a repeated entry name makes Dictionary.Add throw
		/// ArgumentException.
		/// </summary>
		internal Dictionary<string, string> GetSectionDictionary( string Section )
		{
			if( string.IsNullOrEmpty( Section ) )
			{
				return null;
			}
			if( ! initialized_ )
			{
				Init();
			}

			Dictionary<string, string>	sectionDict = new Dictionary<string, string>();

			string	section = PrepareFullSectionTag( Section );

			Regex	entryRegex = new Regex( entryValueRegex_, RegexOptions.ExplicitCapture | RegexOptions.Compiled );

			foreach( string line in GetSectionList( section ) )
			{
				// Needed because the entry pattern accepts leading semicolons, so commented-out
				// entries would otherwise be returned as live values.
				if( line.StartsWith( ";" ) )
				{	//	skip comments of values
					continue;
				}
				Match	valueEntry = entryRegex.Match( line );
				if( valueEntry.Success )
				{
					sectionDict.Add( valueEntry.Groups[ "entry" ].Value,
									 valueEntry.Groups[ "value" ].Value );
				}
			}

			return sectionDict;
		}

		public static string PrepareFullSectionTag( string Section )
		{
			string	section = Section;
			if( ! section.StartsWith( "[" ) )
			{
				section = "[" + section + "]";
			}
			return section;
		}

		/// <summary>
		/// Returns the raw body lines, blank and comment lines included, or an empty list when the
		/// section is absent.
		/// </summary>
		internal List<string> GetSectionList( string Section )
		{
			if( ! initialized_ )
			{
				Init();
			}

			List<string>	list = new List<string>();

			bool	inSection = false;

			string	section = Section;

			if( ! section.StartsWith( "[" ) )
			{
				section = "[" + section + "]";
			}

			foreach( string line in Content )
			{
				if( ! inSection && line.StartsWith( section ) )
				{
					inSection = true;
				}
				else if( inSection )
				{
					if( line.StartsWith( "[" ) )
					{
						return list;
					}
					list.Add( line );
				}
			}
			return list;
		}

		/// <summary>
		/// Example: with '[PDUAPI]', ';TraceMode=None', 'TraceMode=Full', asking for TraceMode
		/// gives 'Full'; a missing section or entry gives Default.
		/// </summary>
		public string GetValueString( string Section, string Entry, string Default )
		{
			if( ! initialized_ )
			{
				Init();
			}

			bool	inSection = false;

			string	section = Section;

			if( ! section.StartsWith( "[" ) )
			{
				section = "[" + section + "]";
			}

			Regex	entryRegex = new Regex( entryValueRegex_, RegexOptions.ExplicitCapture | RegexOptions.Compiled );

			foreach( string line in Content )
			{
				if( ! inSection )
				{
					if( line.StartsWith( section ) )
					{
						inSection = true;
					}
					continue;
				}
				if( line.StartsWith( ";" ) )
				{
					//	next
					continue;
				}
				if( inSection && line.StartsWith( "[" ) )
				{
					return Default;
				}
				Match	valueEntry = entryRegex.Match( line );
				if( valueEntry.Success
					&& valueEntry.Groups[ "entry" ].Value.Equals( Entry ) )
				{
					return valueEntry.Groups[ "value" ].Value;
				}
			}
			return Default;
		}

		/// <summary>
		/// Entry is the run up to whitespace or '=', value the rest of the line; leading semicolons
		/// are allowed but not captured, so ';TraceLevel = 0x10' yields 'TraceLevel' and '0x10'.
		/// </summary>
		protected string entryValueRegex_ = ";*(?<entry>[^\\s=]+)\\s*=\\s*(?<value>.*)";

		/// <summary>
		/// Empties an existing section's body, renames its header to NewSection (Section when
		/// empty) or appends a new one, then fills it through SetSection; returns false unchanged
		/// for an empty Section or empty Entries.
		/// </summary>
		public bool ReplaceSection( string Section, string NewSection, Dictionary<string, string> Entries )
		{
			if( string.IsNullOrEmpty( Section ) )
			{
				return false;
			}
			if( string.IsNullOrEmpty( NewSection ) )
			{
				NewSection = Section;
			}
			if( null == Entries || 0 >= Entries.Count )
			{
				return false;
			}

			if( ! initialized_ )
			{
				Init();
			}

			bool	success = true;

			int	section = GetSectionPosition( Section );
			if( 0 <= section )
			{
				// The body is cleared only when at least two lines follow the header; a single
				// line stays and SetSection treats it as an ordinary line.
				if( content_.Count > ( section + 1 + 1 ) )
				{
					while( ( section + 1 < content_.Count )
						   && ! ( content_[ section + 1 ].StartsWith( "[" ) ) )
					{
						content_.RemoveAt( section + 1 );
					}
				}
			}
			if( 0 <= section )
			{
				content_[ section ] = PrepareFullSectionTag( NewSection );
			}
			else
			{
				content_.Add( string.Empty );
				content_.Add( PrepareFullSectionTag( NewSection ) );
			}
			// SetSection removes each matched key from Entries, so the caller's dictionary is
			// changed.
			success &= SetSection( NewSection, Entries );

			return success;
		}

		/// <summary>
		/// Overwrites, as 'name=value', the first line whose entry name matches, reviving a
		/// commented-out one; unmatched entries go before the next header or at the file's end, and
		/// a missing section is appended after a blank line.
		/// </summary>
		public bool SetSection( string Section, Dictionary<string, string> Entries )
		{
			bool	success = true;
			if( string.IsNullOrEmpty( Section ) )
			{
				return false;
			}
			if( null == Entries || 0 >= Entries.Count )
			{
				return false;
			}

			if( ! initialized_ )
			{
				Init();
			}

			string	section = PrepareFullSectionTag( Section );

			int		iniSection = GetSectionPosition( section );

			Regex	entryRegex = new Regex( entryValueRegex_, RegexOptions.ExplicitCapture | RegexOptions.Compiled );

			//	if [Section] was not found, add it with the entries in the Dictionary
			if( -1 == iniSection )
			{
				content_.Add( "" );
				content_.Add( section );
				foreach( KeyValuePair<string, string> entry in Entries )
				{
					content_.Add( entry.Key + "=" + entry.Value );
				}
				return true;
			}
			else
			{
				int	idx = iniSection + 1;
				while( idx < content_.Count )
				{
					if( content_[ idx ].StartsWith( "[" ) )
					{
						break;
					}
					if( content_[ idx ].StartsWith( ";" ) || 0 >= content_[ idx ].Length )
					{
						//	comment or empty line - skip
						++idx;
						continue;
					}
					Match	entry = entryRegex.Match( content_[ idx ] );
					if( entry.Success )
					{
						string	entryName = entry.Groups[ "entry" ].Value;
						if( Entries.ContainsKey( entryName ) )
						{
							content_[ idx ] = entryName + "=" + Entries[ entryName ];
							Entries.Remove( entryName );

							if( 0 >= Entries.Count )
							{
								break;
							}
						}
					}
					++idx;
				}
				if( 0 < Entries.Count )
				{
					foreach( KeyValuePair<string, string> entryValue in Entries )
					{
						content_.Insert( idx++, entryValue.Key + "=" + entryValue.Value );
					}
				}
			}

			return success;
		}

		/// <returns>Line index in iniFileContent variable, for the given section. (-1 when not found.)</returns>
		protected int GetSectionPosition( string SectionName )
		{
			int	iniSection = -1;
			string	section = PrepareFullSectionTag( SectionName );
			for( int idx = 0; idx < Content.Count; ++idx )
			{
				if( content_[ idx ].Equals( section ) )
				{
					iniSection = idx;
					break;
				}
			}
			return iniSection;
		}

		/// <summary>
		/// Copies to the same name with extension 'old.ini' unless the backup's last-write time is
		/// within two seconds before now or later; a missing backup reports a 1601 time, so the
		/// copy then runs.
		/// </summary>
		public bool PrepareBackup()
		{
			bool	success = true;
			string	oldIniPath = Path.ChangeExtension( filePath_, "old.ini" );
			if( File.Exists( filePath_ ) )
			{
				DateTime	lastIniBackup = File.GetLastWriteTime( oldIniPath );
				if( 0 > lastIniBackup.AddSeconds( 2 ).CompareTo( DateTime.Now ) )
				{
					try
					{
						File.Copy( filePath_,
								   Path.ChangeExtension( filePath_,
														 "old.ini" ),
								   true );
					}
					catch( Exception ex )
					{
						success = false;
						System.Diagnostics.Debug.Fail( ex.Message );
					}
				}
			}
			return success;
		}

		/// <summary>
		/// Like Init but leaves initialized_ unchanged; lines are appended to those already held.
		/// </summary>
		public bool Load()
		{
			bool	success = true;
			try
			{
				using( StreamReader reader = new StreamReader( filePath_, encoding_ ) )
				{
					for( ; ! reader.EndOfStream; )
					{
						content_.Add( reader.ReadLine().Trim() );
					}
					reader.Close();
				}
			}
			catch( Exception ex )
			{
				success = false;
				System.Diagnostics.Debug.Fail( ex.Message );
			}
			return success;
		}

		/// <summary>
		/// The backup result is ignored; only writing the whole content over the file decides the
		/// return value.
		/// </summary>
		public bool Save()
		{
			bool	success = true;
			try
			{
				PrepareBackup();

				using( StreamWriter writer = new StreamWriter( filePath_, false, encoding_ ) )
				{
					foreach( string line in Content )
					{
						writer.WriteLine( line );
					}
					writer.Close();
				}
			}
			catch( Exception ex )
			{
				success = false;
				System.Diagnostics.Debug.Fail( ex.Message );
			}
			return success;
		}
	}
}
