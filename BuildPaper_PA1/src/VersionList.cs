/*
 * Plain data classes made only of fields: a version entry tied to a subject id, and a three-level
 * knowledge point tree where top nodes hold mid nodes and mid nodes hold bottom nodes.
 */
using System.Collections.Generic;

namespace BuildPaper_PA1
{
    class VersionList
	{
	    public int id;
	    public string name;
	    public int subject_id;
	}
	
	
	class KnowLedgePointBot
	{
	    public int id;
	    public string name;
	}

	class KnowLedgePointMid
	{
	    public int id;
	    public string name;
	    public List<KnowLedgePointBot> sub;
	}

	class KnowLedgePointTop
	{
	    public int id;
	    public string name;
	    public List<KnowLedgePointMid> sub;
	}

}
