using System.Linq;
using UnityEngine;
using Xunit;

// The rules the night's events rest on, each met once on the night of day 1.
public class NightTests : Play
{
	static Panel Night()
	{
		Panel panel = Panel;
		panel.wydarzenia.Coroutine("Zdarzenia");
		return panel;
	}

	static Panel Day(int leaderMorale)
	{
		NewGame();
		Data(Panel.lider).stan[1] = leaderMorale;
		return Panel;
	}

	[Fact]
	public void ShortFoodMakesTheUnfedHungry()
	{
		Day(100).rezerwy[6] = 2;
		Panel panel = Night();
		Assert.Equal(2, panel.druzyna.Count(m => m != panel.lider && Data(m).efekty.Contains(new Vector2(9, 0))));
		Assert.Equal(0, panel.rezerwy[6]);
	}

	[Fact]
	public void StarvingPeopleBanishALeaderWithLowMorale()
	{
		Day(10).rezerwy[6] = 0;
		GameObject leader = Panel.lider;
		Panel panel = Night();
		Assert.DoesNotContain(leader, panel.druzyna);
		Assert.Contains("blame their leader", Event);
	}

	[Fact]
	public void GarbageOverTheLimitLowersMorale()
	{
		Day(100).rezerwy[7] = 20;
		int morale = Panel.druzyna.Sum(m => Data(m).stan[1]);
		Panel panel = Night();
		Assert.StartsWith("Waste containers are full", Event);
		Assert.True(panel.druzyna.Sum(m => Data(m).stan[1]) < morale);
	}

	[Fact]
	public void MedicineGivenHealsAndIsSpent()
	{
		Day(100).rezerwy[4] = 5;
		GameObject ill = Panel.druzyna[1];
		Data(ill).stan[0] = 40;
		Panel panel = Night();
		AnswerUntil(Data(ill).imie + " want some medicine");
		int health = Data(ill).stan[0];
		Press("OknoAkcja", "0");
		Assert.Equal(Data(ill).imie + " is very thankful!", Event);
		Assert.Equal(health + 40, Data(ill).stan[0]);
		Assert.Equal(3, panel.rezerwy[4]);
	}

	[Fact]
	public void MedicineRefusedCostsAsMuchMoraleAsHealthIsMissing()
	{
		Day(100).rezerwy[4] = 5;
		Dane ill = Data(Panel.druzyna[1]);
		ill.stan[0] = 40;
		Night();
		AnswerUntil(ill.imie + " want some medicine");
		int morale = ill.stan[1];
		Press("OknoAkcja", "1");
		Assert.Equal(morale - 6, ill.stan[1]);
	}

	[Fact]
	public void AColonistWithNoHealthLeftDiesAndEachUnhappyOneLeavesOnceButNotTheLeader()
	{
		Day(100);
		GameObject leader = Panel.lider, dying = Panel.druzyna[2];
		Data(dying).stan[0] = 0;
		Data(dying).efekty.Add(new Vector2(9, 0));
		Data(Panel.druzyna[1]).stan[1] = Data(Panel.druzyna[3]).stan[1] = 0;
		Panel panel = Night();
		AnswerUntil(Data(dying).imie + " died.");
		Assert.DoesNotContain(dying, panel.druzyna);
		AnswerUntil("Day 1");
		Assert.Equal(new[] { leader }, panel.druzyna);
	}

	[Fact]
	public void TheLeaderDiesAndEveryoneElseLeavesSoTheGameIsLost()
	{
		Day(100);
		Data(Panel.lider).stan[0] = 0;
		Data(Panel.lider).efekty.Add(new Vector2(9, 0));
		foreach (GameObject member in Panel.druzyna.Where(m => m != Panel.lider)) Data(member).stan[1] = 0;
		Night();
		AnswerUntil("All members of your colony died.");
		Assert.StartsWith("Defeat", Event);
	}

	[Fact]
	public void TwoDieTheSecondUnhappyAndTheNightStillEnds()
	{
		Day(100);
		Dane first = Data(Panel.druzyna[1]), second = Data(Panel.druzyna[2]);
		string firstName = first.imie, secondName = second.imie;
		first.stan[0] = second.stan[0] = second.stan[1] = 0;
		second.efekty[0] = new Vector2(0, 0);
		Night();
		AnswerUntil(firstName + " died.");
		AnswerUntil(secondName + " died.");
		AnswerUntil("Day 1");
	}

	[Fact]
	public void BanishmentWithoutReasonAngersThePeopleAndWithReasonIsUnderstood()
	{
		Panel panel = Day(100);
		Dane banished = Data(panel.druzyna[1]), other = Data(panel.druzyna[2]);
		banished.efekty[0] = other.efekty[0] = new Vector2(0, 0);
		int morale = other.stan[1];
		Press("Banicja", banished.imie);
		Assert.StartsWith("Your people don't like", panel.komunikat.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(morale - 5, other.stan[1]);
		banished.efekty.Add(new Vector2(9, 1));
		Press("Banicja", banished.imie);
		Assert.StartsWith("Your people understand", panel.komunikat.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(morale - 5, other.stan[1]);
	}
}
