/*
 * Builds the ordered list of entries for the credits popup. Each entry pairs a title line with a
 * list of names.
 */
using System.Collections.Generic;

public class GameCredits
{
    /// <summary>
    /// The line shown as the heading of the entry.
    /// </summary>
    public string Title;
    /// <summary>
    /// The names listed under the title; every entry built here gets a list with exactly one
    /// element.
    /// </summary>
    public List<string> Names;

    /// <summary>
    /// Stores the given list as it is, so later changes to that list show in this entry.
    /// </summary>
    public GameCredits(string title, List<string> names)
    {
        this.Title = title;
        this.Names = names;
    }

    /// <summary>
    /// Returns a new list on each call, holding the entries in the order they are added below.
    /// Callers can change or reorder the list without affecting later calls.
    /// </summary>
    public static List<GameCredits> GetGameCredits()
    {
        List<GameCredits> credits = new List<GameCredits>();
        // The entries follow one fixed pattern: an entry with an empty title and a single empty
        // name is placed between the text entries.
        credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("", new List<string>() { "爱游戏" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("中文名称:", new List<string>() {  "" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("自由之路Z", new List<string>() { "" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("应用类型：跑酷", new List<string>() { "" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("版本号：1.2", new List<string>() { "" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("版权所有：Starfin Studio", new List<string>() { "" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("开发商：Starfin Studio", new List<string>() { "" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("公司名称：", new List<string>() { "" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("示例游戏工作室", new List<string>() { "" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("客服电话：", new List<string>() { "" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("010-55501234", new List<string>() { "" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("免责声明：", new List<string>() { "" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("本游戏的版权归示例游戏工作室所有", new List<string>() { "" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("游戏中的文字、图片等内容均为游戏版权所有者的个人态度和立场", new List<string>() { "" }));
		credits.Add(new GameCredits("", new List<string>() { "" }));
		credits.Add(new GameCredits("示例发行商对此不承担任何法律责任", new List<string>() { "" }));
        return credits;
    }
}
