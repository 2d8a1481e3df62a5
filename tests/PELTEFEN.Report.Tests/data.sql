-- The report data that the tests' Mysql data server serves.
create database if not exists reportdata default charset utf8mb4;
use reportdata;
create table sales (area varchar(20), year int, amount int, at datetime) default charset=utf8mb4;
insert into sales values ('N', 2020, 5, '2020-01-01 08:00:00'), ('S', 2020, 7, '2020-01-01 09:00:00'), ('N', 2021, 9, '2020-01-02 08:00:00');
