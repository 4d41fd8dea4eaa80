/*
 * Translates between table codes and the ISO values stored against them, in both directions,
 * through two static dictionaries filled on first use. Whichever lookup runs first calls init,
 * which fills codeToISO from the literal table and then derives ISOtoCode from it. Because several
 * codes share one value, the reverse map keeps a single code per value, with 840 pinned to 217.
 * Unknown inputs fall back to 840 forward and 217 backward, and these two defaults map to each
 * other.
 */
using System;
using System.Collections.Generic;

namespace Data.User {
  public static class CountryTable {
    /// <summary>
    /// codeToISO maps each table code from 1 to 238 to its value; ISOtoCode is the reverse, built
    /// only inside init.
    /// </summary>
    static Dictionary<int, int> codeToISO = new Dictionary<int, int>();
    static Dictionary<int, int> ISOtoCode = new Dictionary<int, int>();

    static void init() {
      // C# has no octal literals, so the leading zeros are padding only: 010 is ten and 008 is
      // eight.
      codeToISO.Add(1, 004);
      codeToISO.Add(2, 008);
      codeToISO.Add(3, 010);
      codeToISO.Add(4, 012);
      codeToISO.Add(5, 016);
      codeToISO.Add(6, 020);
      codeToISO.Add(7, 024);
      codeToISO.Add(8, 028);
      codeToISO.Add(9, 031);
      codeToISO.Add(10, 032);
      codeToISO.Add(11, 036);
      codeToISO.Add(12, 040);
      codeToISO.Add(13, 044);
      codeToISO.Add(14, 048);
      codeToISO.Add(15, 050);
      codeToISO.Add(16, 051);
      codeToISO.Add(17, 052);
      codeToISO.Add(18, 054);
      codeToISO.Add(19, 060);
      codeToISO.Add(20, 064);
      codeToISO.Add(21, 068);
      codeToISO.Add(22, 070);
      codeToISO.Add(23, 072);
      codeToISO.Add(24, 074);
      codeToISO.Add(25, 076);
      codeToISO.Add(26, 084);
      codeToISO.Add(27, 086);
      codeToISO.Add(28, 090);
      codeToISO.Add(29, 092);
      codeToISO.Add(30, 096);
      codeToISO.Add(31, 100);
      codeToISO.Add(32, 104);
      codeToISO.Add(33, 108);
      codeToISO.Add(34, 112);
      codeToISO.Add(35, 116);
      codeToISO.Add(36, 120);
      codeToISO.Add(37, 124);
      codeToISO.Add(38, 132);
      codeToISO.Add(39, 136);
      codeToISO.Add(40, 140);
      codeToISO.Add(41, 144);
      codeToISO.Add(42, 148);
      codeToISO.Add(43, 152);
      codeToISO.Add(44, 156);
      codeToISO.Add(45, 158);
      codeToISO.Add(46, 162);
      codeToISO.Add(47, 166);
      codeToISO.Add(48, 170);
      codeToISO.Add(49, 174);
      codeToISO.Add(50, 175);
      codeToISO.Add(51, 178);
      // Six codes, 52, 176, 217, 225, 227 and 237, map to 840, so a reverse lookup of 840 cannot
      // recover all of them; init settles it on 217.
      codeToISO.Add(52, 840);
      codeToISO.Add(53, 184);
      codeToISO.Add(54, 188);
      codeToISO.Add(55, 191);
      codeToISO.Add(56, 192);
      codeToISO.Add(57, 196);
      codeToISO.Add(58, 203);
      codeToISO.Add(59, 204);
      codeToISO.Add(60, 208);
      codeToISO.Add(61, 212);
      codeToISO.Add(62, 214);
      codeToISO.Add(63, 218);
      codeToISO.Add(64, 222);
      codeToISO.Add(65, 226);
      codeToISO.Add(66, 231);
      codeToISO.Add(67, 232);
      codeToISO.Add(68, 233);
      codeToISO.Add(69, 234);
      codeToISO.Add(70, 238);
      codeToISO.Add(71, 239);
      codeToISO.Add(72, 242);
      codeToISO.Add(73, 246);
      codeToISO.Add(74, 250);
      codeToISO.Add(75, 254);
      codeToISO.Add(76, 258);
      codeToISO.Add(77, 260);
      // Codes 77 and 78 share 260, so ISOtoCode holds whichever of the two the key enumeration
      // yields first.
      codeToISO.Add(78, 260);
      codeToISO.Add(79, 262);
      codeToISO.Add(80, 266);
      codeToISO.Add(81, 268);
      codeToISO.Add(82, 270);
      codeToISO.Add(83, 276);
      codeToISO.Add(84, 288);
      codeToISO.Add(85, 292);
      codeToISO.Add(86, 296);
      codeToISO.Add(87, 826);
      codeToISO.Add(88, 300);
      codeToISO.Add(89, 304);
      codeToISO.Add(90, 308);
      codeToISO.Add(91, 316);
      codeToISO.Add(92, 320);
      codeToISO.Add(93, 324);
      codeToISO.Add(94, 328);
      codeToISO.Add(95, 332);
      codeToISO.Add(96, 334);
      codeToISO.Add(97, 336);
      codeToISO.Add(98, 340);
      codeToISO.Add(99, 344);
      codeToISO.Add(100, 348);
      codeToISO.Add(101, 352);
      codeToISO.Add(102, 356);
      codeToISO.Add(103, 360);
      codeToISO.Add(104, 364);
      codeToISO.Add(105, 368);
      codeToISO.Add(106, 372);
      codeToISO.Add(107, 376);
      codeToISO.Add(108, 380);
      codeToISO.Add(109, 384);
      codeToISO.Add(110, 388);
      codeToISO.Add(111, 392);
      codeToISO.Add(112, 398);
      codeToISO.Add(113, 400);
      codeToISO.Add(114, 404);
      codeToISO.Add(115, 408);
      codeToISO.Add(116, 410);
      codeToISO.Add(117, 414);
      codeToISO.Add(118, 417);
      codeToISO.Add(119, 418);
      codeToISO.Add(120, 422);
      codeToISO.Add(121, 426);
      codeToISO.Add(122, 428);
      codeToISO.Add(123, 430);
      codeToISO.Add(124, 434);
      codeToISO.Add(125, 438);
      codeToISO.Add(126, 440);
      codeToISO.Add(127, 442);
      codeToISO.Add(128, 446);
      codeToISO.Add(129, 450);
      codeToISO.Add(130, 454);
      codeToISO.Add(131, 458);
      codeToISO.Add(132, 462);
      codeToISO.Add(133, 466);
      codeToISO.Add(134, 470);
      codeToISO.Add(135, 474);
      codeToISO.Add(136, 478);
      codeToISO.Add(137, 480);
      codeToISO.Add(138, 484);
      codeToISO.Add(139, 492);
      codeToISO.Add(140, 496);
      codeToISO.Add(141, 498);
      codeToISO.Add(142, 500);
      codeToISO.Add(143, 504);
      codeToISO.Add(144, 508);
      codeToISO.Add(145, 512);
      codeToISO.Add(146, 516);
      codeToISO.Add(147, 520);
      codeToISO.Add(148, 524);
      codeToISO.Add(149, 528);
      codeToISO.Add(150, 530);
      codeToISO.Add(151, 533);
      codeToISO.Add(152, 540);
      codeToISO.Add(153, 548);
      codeToISO.Add(154, 554);
      codeToISO.Add(155, 558);
      codeToISO.Add(156, 562);
      codeToISO.Add(157, 566);
      codeToISO.Add(158, 570);
      codeToISO.Add(159, 574);
      codeToISO.Add(160, 578);
      codeToISO.Add(161, 580);
      codeToISO.Add(162, 581);
      codeToISO.Add(163, 583);
      codeToISO.Add(164, 584);
      codeToISO.Add(165, 585);
      codeToISO.Add(166, 586);
      codeToISO.Add(167, 591);
      codeToISO.Add(168, 598);
      codeToISO.Add(169, 600);
      codeToISO.Add(170, 604);
      codeToISO.Add(171, 608);
      codeToISO.Add(172, 612);
      codeToISO.Add(173, 616);
      codeToISO.Add(174, 620);
      codeToISO.Add(175, 624);
      codeToISO.Add(176, 840);
      codeToISO.Add(177, 630);
      codeToISO.Add(178, 634);
      codeToISO.Add(179, 638);
      codeToISO.Add(180, 642);
      codeToISO.Add(181, 643);
      codeToISO.Add(182, 646);
      codeToISO.Add(183, 654);
      codeToISO.Add(184, 659);
      codeToISO.Add(185, 660);
      codeToISO.Add(186, 662);
      codeToISO.Add(187, 666);
      codeToISO.Add(188, 670);
      codeToISO.Add(189, 674);
      codeToISO.Add(190, 678);
      codeToISO.Add(191, 682);
      codeToISO.Add(192, 686);
      codeToISO.Add(193, 690);
      codeToISO.Add(194, 694);
      codeToISO.Add(195, 702);
      codeToISO.Add(196, 703);
      codeToISO.Add(197, 704);
      codeToISO.Add(198, 705);
      codeToISO.Add(199, 706);
      codeToISO.Add(200, 710);
      codeToISO.Add(201, 716);
      codeToISO.Add(202, 724);
      codeToISO.Add(203, 732);
      codeToISO.Add(204, 736);
      codeToISO.Add(205, 740);
      codeToISO.Add(206, 744);
      codeToISO.Add(207, 748);
      codeToISO.Add(208, 752);
      codeToISO.Add(209, 756);
      codeToISO.Add(210, 760);
      codeToISO.Add(211, 762);
      codeToISO.Add(212, 764);
      codeToISO.Add(213, 768);
      codeToISO.Add(214, 772);
      codeToISO.Add(215, 776);
      codeToISO.Add(216, 784);
      codeToISO.Add(217, 840);
      codeToISO.Add(218, 788);
      codeToISO.Add(219, 792);
      codeToISO.Add(220, 795);
      codeToISO.Add(221, 796);
      codeToISO.Add(222, 798);
      codeToISO.Add(223, 800);
      codeToISO.Add(224, 804);
      codeToISO.Add(225, 840);
      codeToISO.Add(226, 818);
      codeToISO.Add(227, 840);
      codeToISO.Add(228, 834);
      codeToISO.Add(229, 850);
      codeToISO.Add(230, 854);
      codeToISO.Add(231, 858);
      codeToISO.Add(232, 860);
      codeToISO.Add(233, 862);
      codeToISO.Add(234, 876);
      codeToISO.Add(235, 882);
      codeToISO.Add(236, 887);
      codeToISO.Add(237, 840); 
      codeToISO.Add(238, 894);

      // Keys are copied to an array before the loop; for each value only the first code met is
      // kept, since later codes with the same value fail the ContainsKey test.
      int[] keys = new int[codeToISO.Keys.Count];
      codeToISO.Keys.CopyTo(keys, 0);
      foreach (int k in keys) {
        if (!ISOtoCode.ContainsKey(codeToISO[k])) {
          ISOtoCode.Add(codeToISO[k], k);
        }
      }
      // 840 was already stored with whichever of its six codes came first, so it is removed and
      // re-added to make 217 the answer regardless of enumeration order.
      ISOtoCode.Remove(840);
      ISOtoCode.Add(840, 217);
    }

    /// <summary>
    /// The parameter named iso is a table code, a key of codeToISO. One init fills both maps, so
    /// the emptiness check in either method keeps it from running again, which matters because a
    /// second run would throw on its first duplicate Add.
    /// </summary>
    public static int GetISOfromCode(int iso) {
      if (codeToISO.Count == 0) {
        init();
      }
      // Codes outside 1 to 238, including 0 and negatives, yield 840.
      if (!codeToISO.ContainsKey(iso)) {
        return 840;
      }
      return codeToISO[iso];
    }

    /// <summary>
    /// The parameter named code is an ISO value, a key of ISOtoCode, and the result is a table
    /// code. Example: 260 gives 77 or 78 depending on key order, and 840 gives 217.
    /// </summary>
    public static int GetCodeFromISO(int code) {
      if (ISOtoCode.Count == 0) {
        init();
      }
      // An unknown value yields 217, which GetISOfromCode turns back into 840.
      if (!ISOtoCode.ContainsKey(code)) {
        return (217);
      }
      return (ISOtoCode[code]);
    }
  }
}
