/*
 * Plain record pairing an evolution item index with parallel lists of material ids and the count
 * needed of each.
 */
using System.Collections.Generic;


/******************************************************************
 * table data class
 ******************************************************************/
public class AfEvolutionData
{
	public int m_iEvolutionItemIndex;
	public List<int> m_kEvolutionMateriaList = new List<int>();
	public List<int> m_kEvolutionMateriaCountList = new List<int>();
};
