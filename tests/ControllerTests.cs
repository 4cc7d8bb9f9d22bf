/*
 * Checks the data controllers against tables built in the test database. Each fact resets the
 * environment for the tables it names and creates them with raw SQL or the controllers' own
 * createTableQuery strings. It fills a few rows, then asserts on ordering, paging, filtering, NULL
 * handling and quoting. Some state is static across calls, such as SortIndex on news and goods and
 * ClientService.ClientId for poll answers. The tests set that state and restore SortIndex to 1
 * when done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evlelor.Core;
using Evlelor.Core.Goods;
using Xunit;
using Action = Evlelor.Core.Action;

namespace Evlelor.Tests
{
	public class ControllerTests
	{
		/// <summary>
		/// Runs each statement in order, and nothing here checks the result, so a bad statement
		/// shows up only in later asserts.
		/// </summary>
		static void Run (params string[] statements)
		{
			foreach (string sql in statements) {
				DBManager.Execute (sql);
			}
		}

		[Fact]
		public void NewsNewestFirstWithPaging ()
		{
			TestEnvironment.Fresh ("news");
			Run ("CREATE TABLE news (idNews integer primary key, name text, subject text, date datetime, body text, pictureListURL text, pictureBackgroundURL text)",
				"INSERT INTO news VALUES (1, 'old', 's', '2026-01-01 10:00:00', 'b', 'l1', 'b1')",
				"INSERT INTO news VALUES (2, 'new', 's', '2026-03-01 10:00:00', 'b', 'l2', 'b2')",
				"INSERT INTO news VALUES (3, 'mid', 's', '2026-02-01 10:00:00', 'b', 'l3', 'b3')");
			// The default order is newest first: March (2), February (3), January (1). An argument
			// of 0 returns every row, while 2 keeps the first two.
			Assert.Equal (new[] { 2, 3, 1 }, NewsController.GetList (0).Select (n => n.Id));
			Assert.Equal (new[] { 2, 3 }, NewsController.GetList (2).Select (n => n.Id));
			// With both arguments 1, the result is the second item in newest-first order, id 3.
			Assert.Equal (new[] { 3 }, NewsController.GetSubList (1, 1).Select (n => n.Id));
			News news = NewsController.GetNews (3);
			Assert.Equal (new DateTime (2026, 2, 1, 10, 0, 0), news.Date);
			Assert.Equal ("l3", news.PictureListURL);
			Assert.Null (NewsController.GetNews (9));
			// The sort dictionary is built before SortIndex changes. Index 2 gives oldest first,
			// and index 1 restores newest first.
			NewsController.GetSortDictionary ();
			NewsController.SortIndex = 2;
			Assert.Equal (new[] { 1, 3, 2 }, NewsController.GetList (0).Select (n => n.Id));
			NewsController.SortIndex = 1;
		}

		[Fact]
		public void PresentsExceptIdsAndType ()
		{
			TestEnvironment.Fresh ("present");
			Run ("CREATE TABLE present (idPresent integer primary key, name text, descriptionfull text, descriptionshort text, pictureListURL text, pictureBackgroundURL text, price integer, type text)",
				"INSERT INTO present VALUES (1, 'Cup', 'full', 'short', 'l', 'b', 100, 'present')",
				"INSERT INTO present VALUES (2, 'Sale', 'full', 'short', 'l', 'b', 50, 'discount')",
				"INSERT INTO present VALUES (3, 'Cake', 'full', 'short', 'l', 'b', 300, 'Present')");
			Assert.Equal (3, PresentController.GetList ().Count);
			// Excluding ids 1 and 3 leaves only 2, and a null id list excludes nothing.
			Assert.Equal (new[] { 2 }, PresentController.GetListExceptIds (new[] { 1, 3 }).Select (p => p.IdPresent));
			Assert.Equal (3, PresentController.GetListExceptIds (null).Count);
			// Row 1 stores present and is expected as PRESENT. Row 3 stores Present with a capital
			// letter and is expected as DISCOUNT.
			Assert.Equal (Present.PresentType.PRESENT, PresentController.GetPresent (1).current_type);
			Assert.Equal (Present.PresentType.DISCOUNT, PresentController.GetPresent (3).current_type);
			Assert.Equal (300, PresentController.GetPresent (3).price);
		}

		[Fact]
		public void ShopsByCityAndCityList ()
		{
			TestEnvironment.Fresh ("shop");
			Run ("CREATE TABLE shop (idShop integer primary key, name text, city text, address text, description text, phone text, pictureListUrl text, pictureBackgroundUrl text, workHours text, latitude text, longitude text)",
				"INSERT INTO shop VALUES (1, 'A', 'Москва', 'a', 'd', '1', 'l', 'b', '9-21', '55,75', '37.61')",
				"INSERT INTO shop VALUES (2, 'B', 'Орёл', 'a', 'd', '2', 'l', 'b', '9-21', '', NULL)",
				"INSERT INTO shop VALUES (3, 'C', 'Москва', 'a', 'd', '3', 'l', 'b', '9-21', '55.7', '37.5')");
			// Shops are filtered by city text, and a city containing an apostrophe must give an
			// empty list rather than break the query.
			Assert.Equal (new[] { 1, 3 }, ShopController.GetList ("Москва").Select (s => s.Id));
			Assert.Equal (3, ShopController.GetList ().Count);
			Assert.Empty (ShopController.GetList ("O'Hara"));
			// The city list holds each city once, but its order is not asserted, so it is sorted
			// here.
			Assert.Equal (new[] { "Москва", "Орёл" }, ShopController.GetCityList ().OrderBy (c => c));
			Assert.Equal (new[] { 2 }, ShopController.GetListExceptIds (new[] { 1, 3 }).Select (s => s.Id));
			// Coordinates are stored as text: 55,75 with a comma reads as 55.75, and a NULL
			// longitude becomes 0.
			Assert.Equal (55.75, ShopController.GetShop (1).LocationLatitude);
			Assert.Equal (0, ShopController.GetShop (2).LocationLongitude);
		}

		[Fact]
		public void PollWithUnansweredQuestionsAndLocalAnswerIds ()
		{
			TestEnvironment.Fresh ("poll", "poll_question", "poll_answer", "poll_client_answer");
			Run ("CREATE TABLE poll (idPoll integer primary key, name text)",
				"CREATE TABLE poll_question (idPollQuestion integer primary key, idPoll integer, text text)",
				"CREATE TABLE poll_answer (idPollAnswer integer primary key, idPollQuestion integer, text text)",
				"CREATE TABLE poll_client_answer (idPollClientAnswer integer primary key, idPollQuestion integer, idPollAnswer integer, idClient integer)",
				"INSERT INTO poll VALUES (1, 'Done')", "INSERT INTO poll VALUES (2, 'Open')",
				"INSERT INTO poll_question VALUES (10, 1, 'q10')", "INSERT INTO poll_question VALUES (20, 2, 'q20')", "INSERT INTO poll_question VALUES (21, 2, 'q21')",
				"INSERT INTO poll_answer VALUES (100, 20, 'yes')", "INSERT INTO poll_answer VALUES (101, 20, 'no')", "INSERT INTO poll_answer VALUES (102, 21, 'ok')",
				"INSERT INTO poll_client_answer VALUES (5, 10, 1, 1)");
			// Poll 1's only question, 10, already has a client answer, so the interview is poll 2.
			// Its questions come in id order and its answers in insert order.
			Interview interview = InterviewController.GetInterview ();
			Assert.Equal (2, interview.Id);
			Assert.Equal (new[] { 20, 21 }, interview.Questions.Select (q => q.Id));
			Assert.Equal (new[] { "yes", "no" }, interview.Questions [0].Answers.Select (a => a.Value));

			ClientService.ClientId = 8;
			// Locally saved answers get ids -1, then -2, and after the table is emptied the next
			// id is -1 again. Each answer stores the current ClientService.ClientId. An answered
			// question drops out of the interview, and once none remain GetInterview gives null.
			InterviewController.SetAnswer (20, 100);
			Assert.Equal ("-1", DBManager.GetScalar ("SELECT idPollClientAnswer FROM poll_client_answer WHERE idPollQuestion = 20"));
			Assert.Equal (new[] { 21 }, InterviewController.GetInterview ().Questions.Select (q => q.Id));
			InterviewController.SetAnswer (21, 102);
			Assert.Equal ("8", DBManager.GetScalar ("SELECT idClient FROM poll_client_answer WHERE idPollClientAnswer = -2"));
			Assert.Null (InterviewController.GetInterview ());
			DBManager.Execute ("DELETE FROM poll_client_answer");
			InterviewController.SetAnswer (20, 100);
			Assert.Equal ("-1", DBManager.GetScalar ("SELECT idPollClientAnswer FROM poll_client_answer"));
		}

		[Fact]
		public void UsersAndVendors ()
		{
			TestEnvironment.Fresh ("user", "vendor", "category2vendor");
			// Both tables come from the controllers' createTableQuery, and the positional inserts
			// rely on its column order.
			Run (UserController.createTableQuery, VendorController.createTableQuery,
				"CREATE TABLE category2vendor (idCategory integer, idVendor integer)",
				"INSERT INTO user VALUES (1, 'ann', 1, 10.5, 55.75, 37.61)",
				"INSERT INTO user VALUES (2, 'o''neil', 3, NULL, NULL, NULL)",
				"INSERT INTO vendor VALUES (1, 'Acme', 'acme')", "INSERT INTO vendor VALUES (2, 'Bolt', 'bolt')", "INSERT INTO vendor VALUES (3, 'Core', 'core')",
				"INSERT INTO category2vendor VALUES (5, 1)", "INSERT INTO category2vendor VALUES (5, 3)");
			User ann = UserController.GetUser ("ann");
			Assert.Equal (55.75, ann.PosLat);
			Assert.Equal (37.61, ann.PosLon);
			Assert.Equal (10.5, ann.Balance);
			// Status 1 maps to the Russian label for active, while status 3 has no label and gives
			// null. The lookup of o'neil shows that a login with an apostrophe still loads.
			Assert.Equal ("Активен", User.GetUserType (ann.Status));
			Assert.Null (User.GetUserType (UserController.GetUser ("o'neil").Status));
			Assert.Equal (new[] { 2 }, UserController.GetListExceptIds (new[] { 1 }).Select (u => u.IdUser));
			Assert.Equal (2, UserController.GetList ().Count);
			Assert.Equal ("ann", UserController.GetUser (1).Login);

			// With category 5, only vendors linked through category2vendor come back, in id order.
			// Category 0 returns every vendor, and GetDictionary is keyed by vendor id.
			Assert.Equal (new[] { 1, 3 }, VendorController.GetList (5).Select (v => v.Id));
			Assert.Equal (3, VendorController.GetList (0).Count);
			Assert.Equal (new[] { 1, 3 }, VendorController.GetDictionary (5).Keys);
			Assert.Equal ("Bolt", VendorController.GetVendor (2).Name);
			Assert.Null (VendorController.GetVendor (9));
		}

		[Fact]
		public void GoodsByCategoryLevelSearchSortVariantsAndPictures ()
		{
			TestEnvironment.Fresh ("good", "goodVariant", "picture", "category");
			// Category 3 sits under 2, and 2 under 1. Good 4 points at category 9, which has no
			// row.
			Run (GoodController.createTableQuery, GoodController.createPicturesTableQuery,
				"CREATE TABLE goodVariant (idGoodVariant integer primary key, idGood integer, name text, nameIdx text, price decimal(10,2), color text)",
				"CREATE TABLE category (idCategory integer primary key, idCategoryParent integer)",
				"INSERT INTO category VALUES (1, NULL)", "INSERT INTO category VALUES (2, 1)", "INSERT INTO category VALUES (3, 2)",
				"INSERT INTO good (idGood, name, price, idCategory, idVendor, nameIdx, descriptionIdx, description, pictureUrl) VALUES (1, 'Bread', 30, 3, 1, 'bread', 'fresh', 'd', 'p1')",
				"INSERT INTO good (idGood, name, price, idCategory, idVendor, nameIdx, descriptionIdx) VALUES (2, 'Apple', 50, 2, 2, 'apple', 'red')",
				"INSERT INTO good (idGood, name, price, idCategory, idVendor, nameIdx, descriptionIdx) VALUES (3, 'Cake', 20, 3, 1, 'cake', 'fresh''s')",
				"INSERT INTO good (idGood, name, price, idCategory, idVendor) VALUES (4, 'Lost', 1, 9, 1)",
				"INSERT INTO goodVariant VALUES (10, 1, 'small', 's', NULL, 'red')", "INSERT INTO goodVariant VALUES (11, 1, 'big', 'b', 45.5, 'blue')",
				"INSERT INTO goodVariant VALUES (12, 1, 'huge', 'h', 60, 'red')",
				"INSERT INTO picture VALUES (1, 1, 'a.jpg')", "INSERT INTO picture VALUES (2, 1, 'b.jpg')", "INSERT INTO picture VALUES (3, 1, 'a.jpg')");

			GoodController.GetGoodsSortDictionary ();
			GoodController.SortIndex = 1;
			// The expected sets match the rows: 1, 3 and 4 share idVendor 1, 1 and 3 are the goods
			// in category 3, and 2 is the one good in category 2.
			Assert.Equal (new[] { 1, 3, 4 }, GoodController.GetList (0, 1).Select (g => g.Id));
			Assert.Empty (GoodController.GetList (0, 0));
			Assert.Equal (new[] { 1, 3 }, GoodController.GetList (1, 0, 3).Select (g => g.Id));
			Assert.Equal (new[] { 2 }, GoodController.GetList (1, 0, 2).Select (g => g.Id));
			Assert.Equal (new[] { 3 }, GoodController.GetList (1, 3, 1, 1).Select (g => g.Id));
			Assert.Equal (2, GoodController.GetListCount (1, 3));
			Assert.Equal (0, GoodController.GetListCount (0, 3));
			// SortIndex 3 is expected to put Cake before Bread, whose descriptions both hold
			// fresh. A term with an apostrophe still matches, and the empty term matches nothing.
			GoodController.SortIndex = 3;
			Assert.Equal (new[] { 3, 1 }, GoodController.SearchGoods ("fresh", 0).Select (g => g.Id));
			Assert.Equal (new[] { 3 }, GoodController.SearchGoods ("fresh's", 0).Select (g => g.Id));
			Assert.Empty (GoodController.SearchGoods ("fresh", 2));
			Assert.Empty (GoodController.SearchGoods ("", 0));
			GoodController.SortIndex = 1;

			Good bread = GoodController.GetGood (1);
			Assert.Equal (30, bread.Price);
			Assert.Equal ("p1", bread.PictureUrl);
			// A variant with a NULL price takes its good's price, 30, while 45.5 is kept as
			// stored.
			Assert.Equal (30, GoodController.GetGoodVariant (10).Price);
			Assert.Equal (45.5, GoodController.GetGoodVariant (11).Price);
			Assert.Null (GoodController.GetGoodVariant (99));
			Assert.Equal (new[] { 10, 11, 12 }, GoodController.GetVariantsDictionary (1).Keys);
			// The colour options start with the Russian placeholder for choose and list blue
			// before red, though red is inserted first. With false, only the placeholder remains
			// unless the selection names variant 12, whose red is then offered.
			Assert.Equal (new[] { "Выбрать", "blue", "red" }, GoodController.GetVariantsOptionDomain (1, "color", new Dictionary<string, int> (), true).Select (o => o.Name));
			Assert.Single (GoodController.GetVariantsOptionDomain (1, "color", new Dictionary<string, int> (), false));
			Assert.Equal (new[] { "Выбрать", "red" }, GoodController.GetVariantsOptionDomain (1, "color", new Dictionary<string, int> { { "color", 12 } }, false).Select (o => o.Name));
			// a.jpg appears twice in the table but once in the result.
			Assert.Equal (new[] { "a.jpg", "b.jpg" }, GoodController.GetPictureUrls (1));

			GoodController.InsertGoodVariant (new GoodVariant (bread) { Id = 13, Name = "O'Brien" });
			Assert.Equal ("O'Brien", GoodController.GetGoodVariant (13).Name);
		}

		[Fact]
		public void PaymentsByDelivery ()
		{
			TestEnvironment.Fresh ("payment");
			Run (PaymentController.createTableQuery,
				"INSERT INTO payment VALUES (1, 'Картой', 0)", "INSERT INTO payment VALUES (2, 'Оплата наличными', 0)");
			// The regional courier is offered only card payment (1). The Moscow courier and a null
			// delivery get both options.
			Assert.Equal (new[] { 1 }, PaymentController.GetPaymentList (new Delivery { Name = "Курьер по области" }).Select (p => p.Id));
			Assert.Equal (2, PaymentController.GetPaymentList (new Delivery { Name = "Курьер по Москве" }).Count);
			Assert.Equal (2, PaymentController.GetPaymentList (null).Count);
			Assert.Equal ("Картой", PaymentController.GetPayment (1).Name);
			Assert.Null (PaymentController.GetPayment (3));
		}

		[Fact]
		public void ActionsAllowedAndUsageCounts ()
		{
			TestEnvironment.Fresh ("action", "action_usage");
			Run ("CREATE TABLE action (idAction integer primary key, name text, descriptionshort text, descriptionfull text, pictureListURL text, pictureBackgroundURL text, datetimeStart datetime, datetimeStop datetime, needApprove integer, specialType text)",
				"INSERT INTO action VALUES (1, 'Gift', 's', 'f', 'l', 'b', NULL, NULL, 0, 'first_present')",
				"INSERT INTO action VALUES (2, 'Coupon', 's', 'f', 'l', 'b', '2026-12-01 00:00:00', '2026-12-31 00:00:00', 1, '')");
			// Actions are found by special type as well as by id. A NULL start date stays null,
			// and the needApprove integer becomes a bool.
			Action gift = ActionController.GetAction (Action.SpecialType.first_present);
			Assert.Equal (1, gift.IdAction);
			Assert.Null (gift.datetime_start);
			Assert.False (gift.need_approve);
			Action coupon = ActionController.GetAction (2);
			Assert.True (coupon.need_approve);
			Assert.Equal (new DateTime (2026, 12, 31), coupon.datetime_stop);
			Assert.Null (ActionController.GetAction (3));

			// While action 1 has a usage count of 1, it is left out of the allowed list; resetting
			// the count to 0 brings it back.
			Assert.Equal (0, ActionController.GetActionUsageCount (1));
			ActionController.SetActionUsageCount (1, 1);
			Assert.Equal (1, ActionController.GetActionUsageCount (1));
			Assert.Equal (new[] { 2 }, ActionController.GetAllowedList ().Select (a => a.IdAction));
			ActionController.SetActionUsageCount (1, 0);
			Assert.Equal (2, ActionController.GetAllowedList ().Count);
			Assert.Equal (2, ActionController.GetList ().Count);
		}

		[Fact]
		public void ConstantsByKey ()
		{
			TestEnvironment.Fresh ("constants");
			// Before the constants table exists, a lookup gives null instead of failing.
			// Afterwards keys match exactly, even with an apostrophe, and an absent key gives
			// null.
			Assert.Null (Constants.GetStringConstant ("db_version"));
			Run ("CREATE TABLE constants (`key` varchar(255) primary key, `value` text)",
				"INSERT INTO constants VALUES ('db_version', '7')", "INSERT INTO constants VALUES ('x''y', 'quoted')");
			Assert.Equal ("7", Constants.GetStringConstant ("db_version"));
			Assert.Equal ("quoted", Constants.GetStringConstant ("x'y"));
			Assert.Null (Constants.GetStringConstant ("info_text"));
		}
	}
}
